/*
 * Tracks tutorial progress per GUI form on the device. LocalFrameTutorial holds step-name flags
 * for one LocalTutorialFrameInfo. The LocalTutorialController singleton keeps a list of these
 * records, which it loads from ProfileLocalData in Awake and writes back in Save under a tag made
 * of "tutorial" and a serialized modifier. A step is mapped to its frame info by searching the DB,
 * and the matching record is found or created lazily, then completed or reset. Each such change is
 * saved and announced through the static LocalFrameTutorialStepCompleted event, which also fires
 * when the profile character changes.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Vellatix.Json;

namespace Vellatix.Duels
{
    public class LocalFrameTutorial : JsonInfoContainer<LocalTutorialFrameInfo>
    {
        /// <summary>
        /// Keys are step asset names and a true value marks the step done. A step is reset by
        /// removing its key.
        /// </summary>
        public IDictionary<string, object> steps;

        public LocalFrameTutorial()
        {
            // This guarantees a non-null dictionary before any Decode runs.
            if(steps == null)
                steps = new Dictionary<string, object>();
        }

        public LocalFrameTutorial(LocalTutorialFrameInfo info)
        {
            if (steps == null)
                steps = new Dictionary<string, object>();

            // Used when a record is created fresh from a DB frame info instead of being decoded
            // from saved JSON.
            this.info = info;
        }

        public override void Decode(IDictionary<string, object> data)
        {
            base.Decode(data);
            // If the "steps" key is missing, the fallback is an empty dictionary, so steps is
            // never left null.
            steps = data.GetChild<IDictionary<string, object>>("steps", new Dictionary<string, object>());
        }

        public override void Encode(IDictionary<string, object> data)
        {
            base.Encode(data);
            data.AddOrSet("steps", steps);
        }

        public bool isCompleted
        {
            get
            {
                // The result starts as true and is ANDed with each frame step's flag, and lookups
                // stop after the first false. For example, flags A=true and B=false give false. A
                // frame with no steps counts as completed.
                bool res = true;

                foreach (LocalTutorialFrameBaseStepInfo step in info.frameSteps)
                    if (res)
                        res = steps.GetBool(step.name);

                return res;
            }
        }

        public void CompleteStep(LocalTutorialFrameBaseStepInfo step)
        {
            // The flag is stored by asset name, so two step assets with the same name share one
            // flag.
            steps.AddOrSet(step.name, true);
        }

        public void ResetStep(LocalTutorialFrameBaseStepInfo step)
        {
            // The key is removed only if present.
            if(steps.ContainsKey(step.name))
                steps.Remove(step.name);
        }

        public bool IsStepCompleted(LocalTutorialFrameBaseStepInfo step)
        {
            return steps.GetBool(step.name);
        }
    }

    /// <summary>
    /// Singleton that owns every LocalFrameTutorial record. The attribute makes its Unity callbacks
    /// run in edit mode as well.
    /// </summary>
    [ExecuteInEditMode]
    public class LocalTutorialController : Singleton<LocalTutorialController>
    {
        /// <summary>
        /// Listeners receive no arguments and are expected to re-query step state when this is
        /// raised.
        /// </summary>
        public static event Action LocalFrameTutorialStepCompleted;

        private IDictionary<string, object> _tutorialJson;
        /// <summary>
        /// Cache of the steps from all frame infos. tutorialWasFinished fills it lazily and
        /// rebuilds it whenever it is empty.
        /// </summary>
        private List<LocalTutorialFrameBaseStepInfo> _allSteps;

        private List<LocalFrameTutorial> _localFrameTutorials;

        private static String SAVE_TAG = "tutorial";
        [SerializeField]
        private LocalTutorialFrameInfo _tutorialInfo;
        [SerializeField]
        private String _saveTagModificator;

        private String fullSaveTag
        {
            get
            {
                // For example, the modifier "main" gives the key "tutorial.main".
                return String.Format("{0}.{1}", SAVE_TAG, _saveTagModificator);
            }
        }
        
        private bool _inited = false;

        protected override LocalTutorialController GetThis()
        {
            return this;
        }

        private void OnEnable()
        {
            Profile.OnProfileCharacterChanged += Profile_OnProfileCharacterChanged;
        }

        private void OnDisable()
        {
            Profile.OnProfileCharacterChanged -= Profile_OnProfileCharacterChanged;
        }

        protected override void Awake()
        {
            base.Awake();

            // Awake must run before any check, complete or reset call, because
            // _localFrameTutorials is null until this point.
            _tutorialJson = ProfileLocalData.instance.GetJson(fullSaveTag);

            if (_tutorialJson == null)
                _tutorialJson = new Dictionary<string, object>();

            // Each entry in the top-level "steps" array is one frame record, and each record has
            // its own "steps" dictionary of step flags.
            _localFrameTutorials = _tutorialJson.GetDecodings<LocalFrameTutorial>("steps").ToList();
        }

        public LocalFrameTutorial CheckFrameTutorial(LocalTutorialFrameBaseStepInfo step)
        {
            return CheckFrameTutorial(GetGUIFormByStep(step));
        }

        /// <summary>
        /// Returns null when the frame's tutorial is already completed.
        /// </summary>
        public LocalFrameTutorial CheckFrameTutorial(GUIFormInfo frame)
        {
            return CheckFrameTutorialAndCompleted(frame, true);
        }

        public LocalFrameTutorial CheckFrameTutorialAndCompleted(GUIFormInfo frame, bool checkCompleted)
        {
            if (frame == null)
                return null;

            // Records already in memory are checked first, by the form each one guards.
            LocalFrameTutorial frameTutorial = _localFrameTutorials.Where(t => t.info.formForCheck == frame).FirstOrDefault();

            if (frameTutorial == null)
            {
                LocalTutorialFrameInfo frameInfo = DB.GetItems<LocalTutorialFrameInfo>().Where(t => t.formForCheck == frame).FirstOrDefault();

                if (frameInfo != null)
                {
                    frameTutorial = new LocalFrameTutorial(frameInfo);
                    // The new record is cached in the list without saving, and it is written on
                    // the next Save.
                    _localFrameTutorials.Add(frameTutorial);
                }
                else
                    return null;
            }

            // The completed filter applies only when checkCompleted is true, so the reset and
            // query paths still receive finished frames.
            if (frameTutorial == null || checkCompleted && frameTutorial.isCompleted)
                return null;

            _tutorialInfo = frameTutorial.info;

            return frameTutorial;
        }

        public void CompleteStep(LocalTutorialFrameBaseStepInfo step)
        {
            GUIFormInfo frame = GetGUIFormByStep(step);

            // Because this uses the completion-filtered lookup, once every step of a frame is
            // flagged, further calls do nothing at all: no save and no event.
            LocalFrameTutorial frameTutorial = CheckFrameTutorial(frame);

            if (frameTutorial != null)
            {
                // A step whose IsCompleted is already true is not re-flagged, but Save and the
                // event still run.
                if (step != null && !step.IsCompleted())
                    frameTutorial.CompleteStep(step);

                Save();

                CommonUtils.SafeInvoke(LocalFrameTutorialStepCompleted);
            }
        }

        public void ResetStep(LocalTutorialFrameBaseStepInfo step)
        {
            GUIFormInfo frame = GetGUIFormByStep(step);

            // Passing false lets steps of an already completed frame be reset.
            LocalFrameTutorial frameTutorial = CheckFrameTutorialAndCompleted(frame, false);

            if (frameTutorial != null)
            {
                if (step != null)
                    frameTutorial.ResetStep(step);

                Save();

                CommonUtils.SafeInvoke(LocalFrameTutorialStepCompleted);
            }
        }

        private void Save()
        {
            // Every record is re-encoded into a new dictionary, and the resulting array replaces
            // the saved "steps" value.
            Dictionary<string, object>[] steps = _localFrameTutorials.Select(t =>
            {
                Dictionary<string, object> json = new Dictionary<string, object>();
                t.Encode(json);
                return json;
            }).ToArray();

            _tutorialJson.AddOrSet("steps", steps);

            ProfileLocalData.instance.Set(fullSaveTag, _tutorialJson);
        }

        public bool IsStepCompleted(LocalTutorialFrameBaseStepInfo stepInfo)
        {
            LocalFrameTutorial frameTutorial = CheckFrameTutorialAndCompleted(GetGUIFormByStep(stepInfo), false);

            // A step that belongs to no frame info, or whose frame has no form, counts as
            // completed.
            return frameTutorial == null ? true : frameTutorial.IsStepCompleted(stepInfo);
        }

        private GUIFormInfo GetGUIFormByStep(LocalTutorialFrameBaseStepInfo step)
        {
            // This is a linear search for the first frame info that lists the step. A step listed
            // in several frames maps to the first one found.
            LocalTutorialFrameInfo frameInfo = DB.GetItems<LocalTutorialFrameInfo>().Where(t => t.frameSteps.Contains(step)).FirstOrDefault();

            return frameInfo == null ? null : frameInfo.formForCheck;
        }

        private void Profile_OnProfileCharacterChanged()
        {
            CommonUtils.SafeInvoke(LocalFrameTutorialStepCompleted);
        }

        public bool tutorialWasFinished
        {
            get
            {
                if (_allSteps == null || _allSteps.Count == 0)
                {
                    _allSteps = new List<LocalTutorialFrameBaseStepInfo>();

                    DB.GetItems<LocalTutorialFrameInfo>().Select(t => t.frameSteps).ForEach(l => _allSteps.AddRange(l));
                }

                IEnumerable<LocalTutorialFrameBaseStepInfo> lastSteps = _allSteps.Where(t => t.isLastStep);

                // The tutorial counts as finished if the profile has any loot battles, or if at
                // least one step is marked last and every such step is complete. With no last
                // steps, only the loot-battle rule applies.
                return (Singleton<App>.instance.profile != null && Singleton<App>.instance.profile.lootBattles > 0)
                    || (lastSteps.Count() > 0 && lastSteps.All(t=> IsStepCompleted(t)));
            }
        }
    }
}
