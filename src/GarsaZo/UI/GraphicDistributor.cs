/*
 * Applies the same Graphic fade to every item of an inspector-set array, so a group of UI graphics
 * fades together with one call. Both methods start each item's tween at once, so all items share
 * the duration and finish together.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GarsaZo.UI
{
   public class GraphicDistributor : MonoBehaviour
   {
      #region Fields
      [SerializeField]
      private Graphic[] graphicItems;
      #endregion Fields

      #region Properties
      public Graphic[] GraphicItems
      {
         get
         {
            return graphicItems;
         }
      }
      #endregion Properties

      #region Methods
      /// <summary>
      /// Tweens the alpha of all graphicItems to the specified value over a duration of time.
      /// </summary>
      /// <param name="alpha">Alpha value that the rectangle should fade to. This goes from 0-1 with 0 being completely transparent and 1 being completely opaque.</param>
      /// <param name="duration">Length of time (in seconds) the tween should take to complete.</param>
      /// <param name="ignoreTimeScale">Should the tween animation ignore the timeScale?</param>
      public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
      {
         // Graphic.CrossFadeAlpha tweens the canvas renderer's colour, not Graphic.color, so each
         // item's own colour alpha still multiplies the result. For example, an image whose colour
         // alpha is 0.5 still shows at 0.5 after fading to alpha 1.
         for (int i = 0; i < graphicItems.Length; i++)
         {
            graphicItems[i].CrossFadeAlpha(alpha, duration, ignoreTimeScale);
         }
      }

      /// <summary>
      /// Tweens the color of all graphicItems to the target color over a duration of time. Can also be used to fade alpha.
      /// </summary>
      /// <param name="targetColor">Color that the Image should fade to.</param>
      /// <param name="duration">Length of time (in seconds) the tween should take to complete.</param>
      /// <param name="ignoreTimeScale">Should the tween animation ignore the timeScale?</param>
      /// <param name="useAlpha">Should alpha be used for the color fade?</param>
      public void CrossFade(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
      {
         // With useAlpha false, only red, green and blue change and the current alpha stays. With
         // ignoreTimeScale true, the fade runs even while Time.timeScale is 0.
         for (int i = 0; i < graphicItems.Length; i++)
         {
            graphicItems[i].CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha);
         }
      }
      #endregion Methods
   }
}
