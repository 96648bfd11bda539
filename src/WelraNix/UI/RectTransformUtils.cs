/*
 * Converts RectTransform geometry to and from a root space: the root canvas's local coordinates
 * shifted by half its size, so that for a root with a centred pivot, (0,0) is its bottom-left
 * corner. GetRoot finds that canvas. When an element is under no canvas, the methods do nothing,
 * return their input, or return a zero value. Positions and rects are read through
 * GetRootSpacePosition and GetRootSpaceRect and written through SetRootSpacePosition and
 * SetRootSpaceRect, and the crop, constrain, fit and align helpers build on these. Sizes convert
 * using the ratio of the element's lossy scale to the root's local scale.
 */
using UnityEngine;
using UnityEngine.InputSystem;

namespace WelraNix.UI
{
    public static class RectTransformUtils
    {
        /// <summary>
        /// This is a scratch buffer for GetRootSpaceRect, and each call overwrites it.
        /// </summary>
        static readonly Vector3[] corners = new Vector3[4];

        public static Vector3 GetMouseRootSpacePosition(RectTransform reference)
        {
            return GetMouseRootSpacePosition(reference.GetComponentInParent<Canvas>());
        }

        public static Vector3 GetMouseRootSpacePosition(Canvas canvas)
        {
            // Reads the Input System's current mouse. The canvas camera falls back to Camera.main,
            // and a point that cannot be mapped returns zero.
            var root = (RectTransform)canvas.rootCanvas.transform;
            var refMousePosition = Mouse.current.position.ReadValue();

            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(
                root, refMousePosition, canvas.rootCanvas.worldCamera ?? Camera.main, out var rootSpacePosition))
            {
                return rootSpacePosition + new Vector2(root.rect.width * 0.5f, root.rect.height * 0.5f);
            }

            return Vector3.zero; // Off?
        }

        public static Vector3 GetObjectRootSpacePosition(RectTransform reference, Camera worldCamera, GameObject gameObject)
        {
            if (GetRoot(reference, out var root) == false)
            {
                return Vector3.zero;
            }

            var canvas = root.GetComponent<Canvas>();
            var rootCanvasCamera = canvas.worldCamera ?? Camera.main;

            // The object is projected with the given world camera, then mapped into the root using
            // the root canvas's own camera.
            var screenPosition = RectTransformUtility.WorldToScreenPoint(worldCamera, gameObject.transform.position);
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(
                    root, screenPosition, rootCanvasCamera, out var rootSpacePosition))
            {
                return rootSpacePosition + new Vector2(root.rect.width * 0.5f, root.rect.height * 0.5f);
            }

            return Vector3.zero; // Off?
        }

        public static Vector2 GetRootSpaceOffset(this RectTransform reference, Vector2 offset)
        {
            // In root space, reference.lossyScale.x/y will be scaled based on the root canvas local scale.
            // We need to compensate this scaling factor by adapting the offset size accordingly.
            if (GetRoot(reference, out var root) == false)
            {
                return offset;
            }

            // For example, a root scale of 0.5 with the element under a parent scaled 2 gives a
            // lossy scale of 1 and a ratio of 2, so an offset of 10 becomes 20.
            offset.Scale(new Vector2(reference.lossyScale.x / root.localScale.x,
                reference.lossyScale.y / root.localScale.y));
            return offset;
        }

        public static float GetRootSpaceOffset(this RectTransform reference, float offset, OffsetAxis axis)
        {
            if (GetRoot(reference, out var root) == false)
            {
                return offset;
            }

            return axis switch
            {
                OffsetAxis.HORIZONTAL => offset * reference.lossyScale.x / root.localScale.x,
                OffsetAxis.VERTICAL => offset * reference.lossyScale.y / root.localScale.y,
                _ => offset
            };
        }

        public static Vector3 GetRootSpacePosition(this RectTransform element)
        {
            // NOTE: Position return and input are centered to root, not pivot
            if (GetRoot(element, out var root) == false)
            {
                // Outside a canvas, the world position is returned unconverted.
                return element.position;
            }

            // This reads the pivot's world position, so the result is where the pivot sits in root
            // space.
            return root.InverseTransformPoint(element.position) + new Vector3(root.rect.width * 0.5f, root.rect.height * 0.5f, 0);
        }

        public static void SetRootSpacePosition(this RectTransform element, Vector3 position)
        {
            if (GetRoot(element, out var root) == false)
            {
                return;
            }

            // This is the inverse of GetRootSpacePosition: remove the half-size shift, then
            // convert from root local space to world space.
            var localPosition = position - new Vector3(root.rect.width * 0.5f, root.rect.height * 0.5f, 0);
            var worldPosition = root.TransformPoint(localPosition);
            element.position = worldPosition;
        }

        public static void OffsetRootSpacePosition(this RectTransform element, Vector3 offset)
        {
            // We trust that SetRootSpacePosition handles error check and GetRootSpacePosition is okay either way
            SetRootSpacePosition(element, element.GetRootSpacePosition() + offset);
        }

        public static Rect GetRootSpaceRect(this RectTransform element)
        {
            if(GetRoot(element, out var root) == false)
            {
                return new Rect();
            }

            // Corners come back as bottom-left, top-left, top-right and bottom-right, and only the
            // first and third define the box.
            element.GetWorldCorners(corners);
            for (int i = 0; i < 4; i++)
            {
                corners[i] = root.InverseTransformPoint(corners[i]);
                corners[i] += new Vector3(root.rect.width * 0.5f, root.rect.height * 0.5f, 0);
            }

            var width = corners[2].x - corners[0].x;
            var height = corners[2].y - corners[0].y;
            return new Rect(new Vector2(corners[0].x, corners[0].y), new Vector2(width, height));
        }

        public static void SetRootSpaceRect(this RectTransform element, Rect rect)
        {
            if(GetRoot(element, out var root) == false)
            {
                return;
            }

            // Root-space size becomes local size by dividing by the lossy scale and multiplying by
            // the root scale, which is the inverse of GetRootSpaceOffset's ratio.
            element.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rect.width / element.lossyScale.x * root.localScale.x);
            element.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rect.height / element.lossyScale.y * root.localScale.y);

            // The pivot is placed at its own fraction of the rect. For example, rect
            // (100,50,200,80) with pivot (0.5,0.5) puts it at (200,90).
            var position = new Vector2(rect.xMin + element.pivot.x * rect.width,
                rect.yMin + element.pivot.y * rect.height);
            element.SetRootSpacePosition(position);
        }

        public static void SetRootSpaceSize(this RectTransform element, Vector2 size)
        {
            element.SetRootSpaceSize(size.x, size.y);
        }

        public static void SetRootSpaceSize(this RectTransform element, float width, float height)
        {
            if(GetRoot(element, out var root) == false)
            {
                return;
            }

            element.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width / element.lossyScale.x * root.localScale.x);
            element.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height / element.lossyScale.y * root.localScale.y);
        }

        public static void CropToCanvas(this RectTransform element)
        {
            element.CropToCanvas(Vector2.zero);
        }

        public static void CropToCanvas(this RectTransform element, Vector2 borderOffset)
        {
            if(GetRoot(element, out var root) == false)
            {
                return;
            }

            var r = element.GetRootSpaceRect();

            // Each edge is clamped separately, so an overhanging rect shrinks. For example, with
            // root width 800 and border 10, xMin -20 and xMax 300 become xMin 10 and xMax 300.
            r.xMin = Mathf.Max(r.xMin, borderOffset.x);
            r.yMin = Mathf.Max(r.yMin, borderOffset.y);
            r.xMax = Mathf.Min(r.xMax, root.rect.width - borderOffset.x);
            r.yMax = Mathf.Min(r.yMax, root.rect.height - borderOffset.y);

            element.SetRootSpaceRect(r);
        }

        public static void ConstrainToCanvas(this RectTransform element)
        {
            element.ConstrainToCanvas(Vector2.zero);
        }

        public static void ConstrainToCanvas(this RectTransform element, Vector2 borderOffset)
        {
            if(GetRoot(element, out var root) == false)
            {
                return;
            }

            var r = element.GetRootSpaceRect();

            // This prevents your rect going off screen,
            // but may push ourselves off screen *first*
            // some weird positive/negative 0.5 offset to prevent us from getting too close to the edge
            r.x = Mathf.Max(r.x, borderOffset.x);
            r.y = Mathf.Max(r.y, borderOffset.y);
            // This clamp runs after the left/bottom one, so it wins when the rect is larger than
            // the root minus its borders.
            r.x = Mathf.Min(r.x, root.rect.width - borderOffset.x - r.width); // Right
            r.y = Mathf.Min(r.y, root.rect.height - borderOffset.y - r.height); // Bottom
            // For example, with root width 800, no border, width 900 and x 50: the steps give 50,
            // then min(50,-100) = -100, then -100 + 50 = -50, so the rect overhangs by 50 on each
            // side.
            r.x += Mathf.Max(0, (0 - r.x) * 0.5f);
            r.y += Mathf.Max(0, (0 - r.y) * 0.5f);

            element.SetRootSpaceRect(r);
        }

        public static void FitToOther(this RectTransform element, RectTransform other, float offset = 0)
        {
            element.FitToOther(other, new Vector2(offset, offset));
        }

        public static void FitToOther(this RectTransform element, RectTransform other, Vector2 offset)
        {
            if(GetRoot(element, out var root) == false)
            {
                return;
            }

            var r = other.GetRootSpaceRect();
            // Grows the other rect by the offset on every side; a negative offset shrinks it.
            r.xMin -= offset.x;
            r.yMin -= offset.y;
            r.xMax += offset.x;
            r.yMax += offset.y;
            element.SetRootSpaceRect(r);
        }

        public static void AlignToPosition(this RectTransform element, Vector3 anchor, AlignmentAxis direction, float offset)
        {
            if(GetRoot(element, out var root) == false)
            {
                return;
            }

            // The pivot goes on the side facing the anchor, so the element extends away from the
            // anchor in the chosen direction.
            var pivot = direction switch
            {
                AlignmentAxis.Top => new Vector2(0.5f, 0),
                AlignmentAxis.Bottom => new Vector2(0.5f, 1),
                AlignmentAxis.Right => new Vector2(0, 0.5f),
                AlignmentAxis.Left => new Vector2(1, 0.5f),
                _ => new Vector2(0.5f, 0.5f)
            };

            var anchor2D = new Vector2(anchor.x, anchor.y);
            // The offset moves along the unit vector from pivot to centre. For example, Top gives
            // (0,0.5), which normalizes to (0,1), so the element sits offset units above the
            // anchor. For the default centred pivot, the direction is zero and the offset has no
            // effect.
            var direction2D = new Vector2(0.5f, 0.5f) - pivot;
            var position2D = anchor2D + direction2D.normalized * offset;

            // The pivot is set first so that the position that follows applies to the new pivot.
            element.pivot = pivot;
            element.SetRootSpacePosition(position2D);
        }

        public static void AlignToOther(this RectTransform element, RectTransform other, AlignmentAxis direction, float offset)
        {
            if(GetRoot(element, out var root) == false)
            {
                return;
            }

            var r = other.GetRootSpaceRect();
            var pivot = direction switch
            {
                AlignmentAxis.Top => new Vector2(0.5f, 0),
                AlignmentAxis.Bottom => new Vector2(0.5f, 1),
                AlignmentAxis.Right => new Vector2(0, 0.5f),
                AlignmentAxis.Left => new Vector2(1, 0.5f),
                _ => new Vector2(0.5f, 0.5f)
            };

            // Picks the midpoint of the other rect's edge facing the direction. For example, other
            // (100,100,200,50) with Top gives anchor (200,150), and an offset of 10 puts the
            // element's bottom centre at (200,160).
            var anchor2D = r.min + (Vector2.one - pivot) * r.size;
            var direction2D = new Vector2(0.5f, 0.5f) - pivot;
            var position2D = anchor2D + direction2D.normalized * offset;

            element.pivot = pivot;
            element.SetRootSpacePosition(position2D);
        }

        public static Rect Encapsulate(this Rect rect, Rect other)
        {
            // Returns the union of both rects; a zero-size rect still contributes its point.
            rect.min = Vector2.Min(rect.min, other.min);
            rect.max = Vector2.Max(rect.max, other.max);
            return rect;
        }

        static bool GetRoot(RectTransform element, out RectTransform root)
        {
            // GetComponentInParent also checks the element itself. The root is the outermost
            // canvas, not the nearest one.
            root = (RectTransform)element.GetComponentInParent<Canvas>()?.rootCanvas.transform;
            return root != null;
        }
    }
}
