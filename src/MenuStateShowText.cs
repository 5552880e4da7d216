/*
 * Pops a message up in the game-state text. Start sets the text, plays a three-step scale sequence
 * and schedules a fade-out. Stop kills the sequence and restores the text's original scale and
 * colour. The isTextShow flag ties the delayed fade to the current showing.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace SolraVio
{
    public class MenuStateShowText : MenuState
    {
        private Vector3 initScale;
        private Color initColor;
        private Sequence mySequence;
        private bool isTextShow;

        private string message;

        public MenuStateShowText(MenuHandler menuHandler, string message = null) : base(menuHandler)
        {
            this.message = message;
        }

        private Transform TransTxtState => menuHandler.TxtGameState.transform;
        private Text TxtState => menuHandler.TxtGameState;
        
        public override void Start()
        {
            menuHandler.PanelInGame.SetActive(true);
            menuHandler.BackGroundFaded.SetActive(false);
            menuHandler.BtnClose.SetActive(false);
            TxtState.gameObject.SetActive(true);
            isTextShow = true;

            initScale = TransTxtState.localScale;
            initColor = TxtState.color;

            TxtState.text = message;
            // A fully transparent starting colour would hide the message, so alpha is raised to 1;
            // initColor keeps the transparent value for Stop to restore.
            if (TxtState.color.a == 0)
            {                
                TxtState.color = Tools.SetAlpha(TxtState.color, 1);
            }

            mySequence = DOTween.Sequence();
            // Each target scales initScale rather than the previous step, keeping z: from (1,1,1)
            // the text goes to 1.2, then 0.9, then 2.2 on x and y, taking 1.0 s in total.
            mySequence.Append(TransTxtState.DOScale(VecScale(initScale, 1.2f), 0.3f));
            mySequence.Append(TransTxtState.DOScale(VecScale(initScale, 0.9f), 0.3f));
            mySequence.Append(TransTxtState.DOScale(VecScale(initScale, 2.2f), 0.4f));

            // At 0.95 s the 0.2 s fade starts, overlapping the last 0.05 s of the scale sequence.
            menuHandler.Async.StartCoroutine(WaitAndDissapear(0.95f));
        }

        private IEnumerator WaitAndDissapear(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            // Stop clears isTextShow so a leftover coroutine does not fade the next message.
            if (!isTextShow) yield break;

            menuHandler.Async.StartCoroutine(Tools.ChangeColor(TxtState, Tools.SetAlpha(TxtState.color, 0), 0.2f));
        }

        public override void Stop()
        {
            mySequence.Kill();
            isTextShow = false;
            
            menuHandler.PanelInGame.SetActive(false);
            TxtState.gameObject.SetActive(false);
            TransTxtState.localScale = initScale;
            TxtState.color = initColor;           
        }

        private Vector3 VecScale(Vector3 inputVector, float scale)
        {
            return new Vector3(inputVector.x * scale, inputVector.y * scale, inputVector.z);
        }     
    }
}
