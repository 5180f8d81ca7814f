/*
 * Tints a package's icon sprite through the renderer held in its public field.
 */
using UnityEngine;

namespace BRIRENIX
{
    public class C3030_DataPackageColor : MonoBehaviour
    {
        public SpriteRenderer img_iconRenderer;

        public void SetPackageColor(Color _color)
        {
            img_iconRenderer.color = _color;
        }
    }
}
