/*
 * Keeps a history stack on top of the default layer so only the newest form stays open. Opening a
 * new form closes the previous top with the Stack option. Closing a form without that option pops
 * the stack and reopens the entry below with Back and Restore. These options mark internal calls
 * so the hooks do not push or pop again, and each entry's Hash carries the saved view data through
 * the close and reopen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vellatix.Json;
using System.Linq;
using System.Collections.ObjectModel;
using UnityEngine;

namespace Vellatix
{
    public class GUIStackLayer : GUIDefaultLayer
    {
        public const string BackOption = "Back";
        public const string RestoreOption = "Restore";
        public const string StackOption = "Stack";

        public static event Action<IGUIFormInfo> removeFromStack;
        public static event Action<IGUIFormInfo> addToStack;

        public ReadOnlyCollection<StackElementData> stackElements
        {
            get { return _stackElements.AsReadOnly(); }
        }

        /// <summary>
        /// True with at least two entries: one to pop and one to return to.
        /// </summary>
        public bool canGoBack
        {
            get { return _stackElements.Count > 1; }
        }

        private StackElementData lastStackElement
        {
            get { return !_stackElements.Any() ? null : _stackElements[_stackElements.Count - 1]; }
        }

        private List<StackElementData> _stackElements = new List<StackElementData>();

        protected override void OnOpenForm(FormData formData)
        {
            var back = formData.HasOption(BackOption);
            var restore = formData.HasOption(RestoreOption);

            if (back || restore)
            {
                return;
            }

            // Reopening the form already on top pushes nothing and closes nothing.
            if (lastStackElement != null && lastStackElement.item == formData.item)
            {
                return;
            }

            CommonUtils.SafeInvoke(addToStack, formData.item);

            // The old top is closed before the push, while lastStackElement still points at it.
            ClosePreviousForm();

            _stackElements.Add(new StackElementData(formData.item));
        }

        private void ClosePreviousForm()
        {
            if (lastStackElement == null)
            {
                return;
            }

            // Stack makes OnCloseForm skip its pop, and the entry's Hash is passed as saveData so
            // the hide saves view data into it.
            FormData previousFormData = new FormData()
                { item = lastStackElement.item, saveData = lastStackElement.data };
            previousFormData.SetOption(StackOption, true);

            CloseForm(previousFormData);    
        }

        protected override void OnCloseForm(FormData formData)
        {
            var stacked = formData.HasOption(StackOption);

            if (stacked)
            {
                return;
            }

            CommonUtils.SafeInvoke(removeFromStack, formData.item);
            OpenPreviousForm();
            // Runs after the previous form is reopened, so the closing form stays drawn above it
            // while it hides.
            PlaceFormToTop(formData.item);
        }

        /// <summary>
        /// Pops the top entry and reopens the one now on top; with a stack of A then B, closing B
        /// pops B and reopens A with A's saved Hash.
        /// </summary>
        private void OpenPreviousForm()
        {
            if (lastStackElement != null)
            {
                _stackElements.RemoveAt(_stackElements.Count - 1);
            }

            if (lastStackElement == null)
            {
                return;
            }

            FormData previousFormData = new FormData()
                { item = lastStackElement.item, saveData = lastStackElement.data };
            previousFormData.SetOption(BackOption, true);
            previousFormData.SetOption(RestoreOption, true);

            OpenForm(previousFormData);
        }

        /// <summary>
        /// Empties the stack together with the base records, without firing removeFromStack.
        /// </summary>
        protected override void OnClear()
        {
            _stackElements.Clear();
        }

        /// <summary>
        /// One history entry: the form and the Hash its view data is saved to and loaded from; the
        /// one-argument constructor starts with an empty Hash.
        /// </summary>
        public class StackElementData
        {
            public readonly IGUIFormInfo item;
            public readonly Hash data;

            public StackElementData(IGUIFormInfo item) : this(item, new Hash())
            {
            }

            public StackElementData(IGUIFormInfo item, Hash data)
            {
                this.item = item;
                this.data = data;
            }
        }
    }
}
