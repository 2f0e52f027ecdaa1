/*
 * Shows a rule page with two parallel sets of mask, root panel, close button and dragon view,
 * animated together with DOTween. MyShowMe or MyShowMeOthresCase loads the page, stores it in a
 * static reference and slides both roots up while the masks fade in. FadeBack slides them down,
 * fades the masks out and then pops the page through PopMe, which clears the static reference. All
 * three animations share one sequence field, so starting one kills whichever is still running.
 * Whirl events keep the two dragon views on the same selection.
 */
using System.Collections;
using DG.Tweening;
using Game17;
using UnityEngine;
using UnityEngine.UI;

namespace Valravik
{
   public class
   UIGame42RulePage : MonoBehaviour
   {
      /// <summary>
      /// The plain fields and their V-suffixed twins are always animated and updated as a pair.
      /// </summary>
      [SerializeField] Image       m_Mask              = null;
      [SerializeField] RectTransform       m_Root              = null;
      [SerializeField] Button             m_RuleCloseButton   = null;
      [SerializeField] ViewForDragons m_ViewForDragon     = null;
      [SerializeField] Image       m_MaskV              = null;
      [SerializeField] RectTransform       m_RootV              = null;
      [SerializeField] Button             m_RuleCloseButtonV   = null;
      [SerializeField] ViewForDragons m_ViewForDragonV     = null;
      [SerializeField] UIWhirlScp m_whirlScp      = null;

      /// <summary>
      /// Set by both show methods and cleared by PopMe. While it is null, MyCloseMe and
      /// MyCloseMeOtherCase do nothing.
      /// </summary>
      static UIGame42RulePage _myPointer = null;

      IEnumerator
      Start()
      {
         // The sorting order is set after a 0.1s delay. It needs at least two children, each with
         // a Canvas component.
         yield return new WaitForSeconds(0.1f);
         transform.GetChild(0).GetComponent<Canvas>().sortingOrder = 555;
         transform.GetChild(1).GetComponent<Canvas>().sortingOrder = 555;
      }

      void
      OnEnable()
      {
         if (Equals(m_RuleCloseButton, null) == false) {
            m_RuleCloseButton.onClick.AddListener(OnClickRuleCloseButton);
         }

         if (Equals(m_RuleCloseButtonV, null) == false) {
            m_RuleCloseButtonV.onClick.AddListener(OnClickRuleCloseButton);
         }

         // Each enable resets both dragon views to image 0.
         if (Equals(m_ViewForDragon, null) == false) {
            m_ViewForDragon.MyStart();
            m_ViewForDragon.SetDragonImage(0);
         }

         if (Equals(m_ViewForDragonV, null) == false) {
            m_ViewForDragonV.MyStart();
            m_ViewForDragonV.SetDragonImage(0);
         }

         // Unsubscribed in OnDisable, so UpdateView is attached only while the page is enabled.
         if (Equals(m_whirlScp, null) == false) {
            m_whirlScp.onWhirlEventHandle += UpdateView;
         }
      }

      void
      OnDisable()
      {
         // The listeners added in OnEnable are removed here, so each enable adds them once.
         if (Equals(m_RuleCloseButton, null) == false)
         {
            m_RuleCloseButton.onClick.RemoveAllListeners();
         }

         if (Equals(m_RuleCloseButtonV, null) == false) {
            m_RuleCloseButtonV.onClick.RemoveListener(OnClickRuleCloseButton);
         }

         if (Equals(m_whirlScp, null) == false) {
            m_whirlScp.onWhirlEventHandle -= UpdateView;
         }
      }

      /// <summary>
      /// Static, so it can serve as the sequence's OnComplete callback. It clears the reference
      /// before popping, so a later close call does nothing.
      /// </summary>
      static void
      PopMe()
      {
         Debug.Log("pop");
         _myPointer = null;
         UIPageManager.PopPage(UIPageManager.RulePage);
      }

      int
      SetTextSizeMin(Text[] texts, int downValue)
      {
         if (texts == null) return 0;
         if (texts.Length == 0) return 0;

         int tempDecrement = 0;
         int sumDecrement = 0;

         for (int i = 0; i < texts.Length; i++)
         {
            texts[i].fontSize -= downValue;
            tempDecrement = GapleAPIUtil.FitFontSize(texts[i], texts[i].fontSize);
            if (tempDecrement <= 0)
            {
               continue;
            }

            for (int j = 0; j < texts.Length; j++)
            {
               texts[j].fontSize -= tempDecrement;
            }

            sumDecrement += tempDecrement;
         }

         return sumDecrement;
      }



      internal static void
      MyShowMe()
      {
         // If the load or the component lookup fails, it returns silently and _myPointer keeps its
         // previous value.
         GameObject go = UIPageManager.LoadPage(UIPageManager.RulePage, "Game42");
         if(Equals(go, null)) { return; }
         UIGame42RulePage rulePage = go.GetComponent<UIGame42RulePage>();
         if(Equals(rulePage, null)) { return; }
         _myPointer = rulePage;
         _myPointer.PlaySlidePanel();
      }

      internal static void
      MyCloseMe()
      {
         if(Equals(_myPointer, null)) { return; }
         _myPointer.FadeBack();
      }


      void
      OnClickRuleCloseButton()
      {
         // Plays the close sound and then runs the same fade-out as MyCloseMe.
         LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_CLOSE_BUTTON);
         FadeBack();
      }

      void
      FadeBack()
      {
         // Both masks take m_Mask's RGB with alpha forced to 1, so the fade-out always starts
         // fully opaque.
         Color panelColor = m_Mask.color;
         panelColor.a = 1;
         Color clearColor = m_Mask.color;
         clearColor.a = 0;
         m_Mask.color = panelColor;
         m_MaskV.color = panelColor;


         // Killing a running slide-in first stops two tweens from fighting over the same anchors.
         if (Equals(_moveSeq, null) == false)
         {
            _moveSeq.Kill();
         }
         _moveSeq = DOTween.Sequence();

         // Join runs each step alongside the previous Append. The roots drop together over 0.4s,
         // then the masks clear together over 0.2s, so PopMe fires after about 0.6s.
         _moveSeq.Append(m_Root.DOAnchorPosY(- 666f, 0.4f));
         _moveSeq.Join(m_RootV.DOAnchorPosY(- 1122f, 0.4f));
         _moveSeq.Append(m_Mask.DOColor(clearColor, 0.2f)); 
         _moveSeq.Join(m_MaskV.DOColor(clearColor, 0.2f));
         _moveSeq.OnComplete(PopMe);
      }


      /// <summary>
      /// The same sequence field is shared by FadeBack, PlaySlidePanel and StartPlay.
      /// </summary>
      Sequence             _moveSeq            = null;
      void
      PlaySlidePanel()
      {
      if (Equals(_moveSeq, null) == false)
      {
         _moveSeq.Kill();
      }
      _moveSeq = DOTween.Sequence();


      Color panelColor = m_Mask.color;
      panelColor.a = 1;
      Color clearColor = m_Mask.color;
      clearColor.a = 0;
      // The masks turn transparent and the roots jump below view at once. The tweens only begin
      // after the 0.3s interval.
      m_Mask.color = clearColor;
      m_MaskV.color = clearColor;
      _moveSeq.AppendInterval(0.3f);
      m_Root.anchoredPosition = new Vector2(0, - 666f);
      m_RootV.anchoredPosition = new Vector2(0, - 1122f);

      // After the interval, both roots rise to 0 over 0.4s. The masks reach alpha 1 during the
      // first 0.2s of that, so the whole animation takes about 0.7s.
      _moveSeq.Append(m_Root.DOAnchorPosY(0f, 0.4f));
      _moveSeq.Join(m_RootV.DOAnchorPosY(0f, 0.4f));
      _moveSeq.Join(m_Mask.DOColor(panelColor, 0.2f)); 
      _moveSeq.Join(m_MaskV.DOColor(panelColor, 0.2f));
      }
      
      internal static void
      MyShowMeOthresCase()
      {
         // This loads the page the same way as MyShowMe but starts it with StartPlay.
         GameObject go = UIPageManager.LoadPage(UIPageManager.RulePage, "Game42");
         if(Equals(go, null)) { return; }
         UIGame42RulePage rulePage = go.GetComponent<UIGame42RulePage>();
         if(Equals(rulePage, null)) { return; }
         _myPointer = rulePage;
         _myPointer.StartPlay();
      }

      internal static void
      MyCloseMeOtherCase()
      {
         if(Equals(_myPointer, null)) { return; }
         _myPointer.FadeBack();
      }

      void
      StartPlay()
      {
      if (Equals(_moveSeq, null) == false)
      {
         _moveSeq.Kill();
      }
      _moveSeq = DOTween.Sequence();

      // Runs the same steps as PlaySlidePanel: transparent masks, offscreen roots, a 0.3s wait,
      // then the joined slide-up and fade-in.
      Color panelColor = m_Mask.color;
      panelColor.a = 1;
      Color clearColor = m_Mask.color;
      clearColor.a = 0;
      m_Mask.color = clearColor;
      m_MaskV.color = clearColor;
      _moveSeq.AppendInterval(0.3f);
      m_Root.anchoredPosition = new Vector2(0, - 666f);
      m_RootV.anchoredPosition = new Vector2(0, - 1122f);

      _moveSeq.Append(m_Root.DOAnchorPosY(0f, 0.4f));
      _moveSeq.Join(m_RootV.DOAnchorPosY(0f, 0.4f));
      _moveSeq.Join(m_Mask.DOColor(panelColor, 0.2f)); 
      _moveSeq.Join(m_MaskV.DOColor(panelColor, 0.2f));
      }

      void 
      UpdateView(UIWhirlScp.Orientation dir)
      {
        // A horizontal whirl copies the V view's current index into the plain view. A vertical
        // whirl does the reverse, and any other orientation is ignored.
        if (dir == UIWhirlScp.Orientation.Horizontal)
        {
           m_ViewForDragon.SetDragonImage(m_ViewForDragonV.GetNowSelectIndex());
        }

        else if (dir == UIWhirlScp.Orientation.Vertical)
        {
           m_ViewForDragonV.SetDragonImage(m_ViewForDragon.GetNowSelectIndex());
        }
      }
   }
}
