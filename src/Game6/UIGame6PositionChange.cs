/*
 * Switches the game UI between a horizontal and a vertical layout by tweening named children of
 * this object toward matching reference transforms under one of two layout roots. A button click
 * toggles the layout, and UIPositionChange first completes any running tweens, records the new
 * type, then handles the top, middle and bottom sections in turn. Each section maps a path under
 * this object to a child index of the chosen root. Position and rotation move over half a second,
 * while size and scale change at once. The jackpot text entries are then rearranged on their own,
 * and onWhirlEvent fires once every tween has been started.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game6
{
    public class UIGame6PositionChange : LMMonoSingleton<UIGame6PositionChange>
    {
        /// <summary>
        /// Local origin of the first jackpot text entry; ResetJackpotTextColumn measures its
        /// offsets from this point.
        /// </summary>
        private const int FIRST_JACKPOT_TEXT_POSITION_X = -156;
        private const int FIRST_JACKPOT_TEXT_POSITION_Y = 95;
        private const float TIME_DOTWEEN = 0.5f;
        public delegate void HandleUIWhirlDelegate();
        public enum enPositionType
        {
            HorizontalScreen,
            VerticalScreen
        }
        [SerializeField]
        private Button mChangeButton;
        [SerializeField]
        private Transform mHorizontalTf;
        [SerializeField]
        private Transform mVerticalTf;
        /// <summary>
        /// Starts as HorizontalScreen, the enum's first value, so a first call asking for
        /// HorizontalScreen returns early and moves nothing.
        /// </summary>
        private enPositionType curPositionType;
        public float DotweenTime => TIME_DOTWEEN;

        /// <summary>
        /// Invoked when the tweens have only been started, not when they finish; DotweenTime gives
        /// subscribers the duration to wait.
        /// </summary>
        public HandleUIWhirlDelegate onWhirlEvent;

        private void DoLocalPositionChange(Transform curTf, Vector3 targetPosition)
        {
            // The OnComplete snap also runs when StopTween kills with completion, so a cut-short
            // tween still leaves the exact target position.
            tweenerLst.Add(curTf.DOLocalMove(targetPosition, TIME_DOTWEEN).OnComplete(() =>
            {
                curTf.localPosition = targetPosition;
            }));
        }

        /// <summary>
        /// Holds every tweener started by the current change so StopTween can complete them all
        /// together.
        /// </summary>
        private List<Tweener> tweenerLst = new List<Tweener>();

        private void DoPositionChange(string path, Transform targetTf)
        {
            // Paths are relative to this object; a missing path is skipped silently, with no tween
            // started.
            Transform curTf = transform.Find(path);
            if (curTf == null)
            {
                return;
            }
            // The end value is the target's world position read now; OnComplete reads it again to
            // place the object exactly.
            tweenerLst.Add(curTf.DOMove(targetTf.position, TIME_DOTWEEN).OnComplete(() =>
            {
                curTf.position = targetTf.position;
            }));
            tweenerLst.Add(curTf.DORotate(targetTf.rotation.eulerAngles, TIME_DOTWEEN).OnComplete(() =>
            {
                curTf.rotation = targetTf.rotation;
            }));
            // Size and scale snap immediately rather than tweening, and both transforms need a
            // RectTransform here.
            curTf.GetComponent<RectTransform>().sizeDelta = targetTf.GetComponent<RectTransform>().sizeDelta;
            curTf.localScale = targetTf.localScale;
        }

        private void ResetJackpotTextColumn()
        {
            // Expects at least ten children under JackpotText; children 5 to 9 are moved and
            // children 0 to 4 stay where they are.
            Transform jpTransform = transform.Find("Mid/BetAndJackpotText/JackpotText");

            Vector2 firstJpSize = jpTransform.GetChild(0).GetComponent<RectTransform>().sizeDelta;
            Vector3 jpTargetPosition = Vector3.zero;
            //设定横版 还是竖版
            if (curPositionType == enPositionType.VerticalScreen)
            {
                // Vertical example with a first entry of size (100, 40): child 5 goes to (-156, 95
                // - 200) = (-156, -105), which is five entry heights below the origin.
                jpTargetPosition = new Vector3(FIRST_JACKPOT_TEXT_POSITION_X, FIRST_JACKPOT_TEXT_POSITION_Y - firstJpSize.y * 5);
            }
            else
            {
                // Horizontal example with the same size: child 5 goes to (-56, 95), one entry
                // width to the right of the origin.
                jpTargetPosition = new Vector3(FIRST_JACKPOT_TEXT_POSITION_X + firstJpSize.x, FIRST_JACKPOT_TEXT_POSITION_Y);
            }
            DoLocalPositionChange(jpTransform.GetChild(5), jpTargetPosition);
            for (int i = 6; i < 10; i++)
            {
                // i - 5 runs from 1 to 4, so children 6 to 9 stack one entry height apart below
                // child 5; with a height of 40, child 9 sits 160 below it.
                DoLocalPositionChange(jpTransform.GetChild(i), jpTargetPosition - new Vector3(0, firstJpSize.y * (i - 5)));
            }
        }
        private void OnEnable()
        {
            // Subscribing here and unsubscribing in OnDisable keeps a single handler after the
            // object is re-enabled; StopTween completes any tweens left over from before.
            mChangeButton.onClick.AddListener(HandleChangeButtonClick);
            StopTween();
        }
        private void Start()
        {
        }
        #region UI布局

        /// <summary>
        /// 顶部位置变化
        /// </summary>
        /// <param name="Target"></param>
        private void UITopPositionChange(Transform Target)
        {
            // The layout root's children are read by index: 0 for top, 1 for middle, 2 for bottom.
            // Their own children must follow the order of the paths used below.
            Transform topTf = Target.GetChild(0);
            DoPositionChange("Top", topTf.GetChild(0));
            DoPositionChange("Top/Broadcast/Icon", topTf.GetChild(1));
        }
        /// <summary>
        /// 中部位置变化
        /// </summary>
        /// <param name="Target"></param>
        private void UIMidPositionChange(Transform Target)
        {
            Transform bottomTf = Target.GetChild(1);
            DoPositionChange("Mid/BetAndJackpotText/BetText", bottomTf.GetChild(0));
            DoPositionChange("Mid/BetAndJackpotText/JackpotText", bottomTf.GetChild(1));
            //调整jackpot文本的位置
            ResetJackpotTextColumn();
            DoPositionChange("Mid/Center", bottomTf.GetChild(2));
        }

        /// <summary>
        /// 底部位置变化
        /// </summary>
        /// <param name="Target"></param>
        private void UIDownPositionChange(Transform Target)
        {
            Transform bottomTf = Target.GetChild(2);
            DoPositionChange("Down/DoubleButton", bottomTf.GetChild(0));
            DoPositionChange("Down/CoinButton", bottomTf.GetChild(1));
            DoPositionChange("Down/DownBar/DownBg", bottomTf.GetChild(2));
            DoPositionChange("Down/DownBar/RoomIdText", bottomTf.GetChild(3));
            DoPositionChange("Down/DownBar/PlayerNameText", bottomTf.GetChild(4));
            DoPositionChange("Down/DownBar/CashText", bottomTf.GetChild(5));
            DoPositionChange("Down/DownBar/RoomUniqueIdText", bottomTf.GetChild(6));
            DoPositionChange("Down/GameButton", bottomTf.GetChild(7));
            
        }
        #endregion



        private void StopTween()
        {
            if (tweenerLst.Count > 0)
            {
                for (int i = 0; i < tweenerLst.Count; i++)
                {
                    // Kill(true) completes each tween before killing it, which fires OnComplete so
                    // every transform lands on the previous layout's target.
                    tweenerLst[i].Kill(true);

                }
                tweenerLst.Clear();
            }
        }


        private void HandleChangeButtonClick()
        {
            if (curPositionType == enPositionType.VerticalScreen)
            {
                UIPositionChange(enPositionType.HorizontalScreen);
            }
            else
            {
                UIPositionChange(enPositionType.VerticalScreen);
            }
        }

        private void OnDisable()
        {
            mChangeButton.onClick.RemoveListener(HandleChangeButtonClick);
        }
        public void UIPositionChange(enPositionType newPosType)
        {

            // Asking for the current layout is a no-op: no tweens are stopped or started and the
            // event does not fire.
            if (newPosType == curPositionType)
            {
                return;
            }
            StopTween();
            Transform layoutRoot = null;
            // Set before the section calls because ResetJackpotTextColumn reads it.
            curPositionType = newPosType;
            switch (newPosType)
            {
                case enPositionType.HorizontalScreen:
                    layoutRoot = mHorizontalTf;
                    break;
                case enPositionType.VerticalScreen:
                    layoutRoot = mVerticalTf;
                    break;
                // Reached only for a value cast outside the enum; the horizontal root is used, but
                // curPositionType keeps that value.
                default:
                    layoutRoot = mHorizontalTf;
                    Debug.LogError("positon change error! cur position tye is " + newPosType);
                    break;
            }
            UITopPositionChange(layoutRoot);
            UIMidPositionChange(layoutRoot);
            UIDownPositionChange(layoutRoot);
            // Fires right away, while the tweens set up above are still running.
            if (onWhirlEvent != null)
            {
                onWhirlEvent();
            }
        }

        private void OnDestroy()
        {
            mChangeButton = null;
            mHorizontalTf = null;
            mVerticalTf = null;
            onWhirlEvent = null;
        }
        public enPositionType CurPositionType
        {
            get => curPositionType;
        }
    }
}
