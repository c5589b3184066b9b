/*
 * Replays every text step of the tutorial belonging to the GUI form this component sits under, one
 * popup at a time. ShowTutorial restarts a coroutine that does three things: it finds the parent
 * form's info, either directly or from its DBResource item; it resolves the frame tutorial info;
 * and it shows each text step in array order, polling every frame until the current popup closes.
 * Steps that are not text steps are skipped.
 */
using System;
using System.Collections;

using UnityEngine;

namespace Vellatix.Duels
{
    public class LocalTutorialStepShowTutorial : MonoBehaviour
    {
        private Coroutine _showCoroutine;

        public LocalTutorialStepShowTutorial()
            : base()
        {
        }

        public void ShowTutorial()
        {
            // Stopping any earlier run keeps two replays from interleaving their popups.
            if (_showCoroutine != null)
                StopCoroutine(_showCoroutine);

            _showCoroutine = StartCoroutine(C_ShowCoroutine());
        }

        private IEnumerator C_ShowCoroutine()
        {
            GUIForm form = GetComponentInParent<GUIForm>();

            if (form == null)
                yield break;

            IGUIFormInfo formInfo = form.formInfo;

            if (formInfo == null)
            {
                DBResource res = form.GetComponent<DBResource>();

                if (res == null)
                    yield break;

                formInfo = res.item as IGUIFormInfo;

                if (formInfo == null)
                    yield break;
            }

            // This returns null for a completed frame, so the DB search below still lets the
            // tutorial be replayed after completion.
            LocalFrameTutorial frameTutorial = LocalTutorialController.instance.CheckFrameTutorial(formInfo as GUIFormInfo);

            LocalTutorialFrameInfo frameTutorialInfo = null;

            if(frameTutorial == null)
            {
                // object.Equals compares the stored form with the IGUIFormInfo found above.
                frameTutorialInfo = DB.GetItems<LocalTutorialFrameInfo>().Where(t=> object.Equals(t.formForCheck, formInfo)).FirstOrDefault();
                
                if(frameTutorialInfo == null)
                    yield break;
            }
            else
            {
                frameTutorialInfo = frameTutorial.info;
            }

            foreach(LocalTutorialFrameBaseStepInfo step in frameTutorialInfo.frameSteps)
            {
                if (step is LocalTutorialFrameTextStepInfo)
                {
                    GUIGame.instance.ShowTutorialPopup(step as LocalTutorialFrameTextStepInfo);

                    // yield return 0 waits one frame between checks.
                    while(GUIGame.instance.IsTutorialPopupIsShowing())
                        yield return 0;
                }
            }
        }
    }
}
