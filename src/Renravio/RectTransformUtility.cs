using UnityEngine;

namespace Renravio
{
    public static class RectTransformUtility
    {
        static Vector3[] rectCorners = new Vector3[4];

        public static Rect RectTransformToWorldRect(RectTransform rectTransform)
        {
            //world corners, bottom-left, top-left, top-right, bottom-right
            rectTransform.GetWorldCorners(rectCorners);
            return new Rect(rectCorners[0], rectCorners[2] - rectCorners[0]);
        }

        public static Rect RectTransformToLocalRect(RectTransform rectTransform)
        {
            //local corners, bottom-left, top-left, top-right, bottom-right
            rectTransform.GetLocalCorners(rectCorners);
            return new Rect(rectCorners[0], rectCorners[2] - rectCorners[0]);
        }

        public static Rect RectTransformToRelativeRect(RectTransform childTransform, RectTransform parentTransform)
        {
            Rect childWorldRect = RectTransformToWorldRect(childTransform);
            Rect parentWorldRect = RectTransformToWorldRect(parentTransform);

            //Make childRect relative to parentRect
            childWorldRect.position -= parentWorldRect.position;

            var relSize = parentWorldRect.size;
            var childWorldSize = childWorldRect.size;
            childWorldRect.size = new Vector2(childWorldSize.x / relSize.x, childWorldSize.y / relSize.y);

            var childWorldPosition = childWorldRect.position;
            childWorldRect.position = new Vector2(childWorldPosition.x / relSize.x, childWorldPosition.y / relSize.y);

            return childWorldRect;
        }

        public static float GetScaleToFitRectTransform(RectTransform srcTransform, RectTransform dstTransform)
        {
            //sizes in its corresponding scope space (src in its parentSpace, dst in its parentSpace)
            Rect srcLocalRect = RectTransformToLocalRect(srcTransform);
            Rect dstLocalRect = RectTransformToLocalRect(dstTransform);

            //rescale dst scope space to src scope space
            Vector2 relativeSize = new Vector2(dstLocalRect.size.x / srcLocalRect.size.x, dstLocalRect.size.y / srcLocalRect.size.y);

            //get highest possible value to fit into dstRect
            return Mathf.Min(relativeSize.x, relativeSize.y);
        }
    }
}
