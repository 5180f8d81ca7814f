// Stand-in for TextMesh Pro's TMPro.TMP_Text, TextMeshProUGUI and TextMeshPro (small working replacement; not the vendor's code).
using UnityEngine.UI;

namespace TMPro
{
    // The text a TextMesh Pro component shows; drawing is not done, the string is kept.
    public abstract class TMP_Text : MaskableGraphic
    {
        [UnityEngine.SerializeField] protected string m_text = "";

        public virtual string text
        {
            get => m_text;
            set => m_text = value ?? "";
        }
    }

    // Text on a UI canvas.
    public class TextMeshProUGUI : TMP_Text { }

    // Text in the world (mesh renderer in Unity).
    public class TextMeshPro : TMP_Text { }
}
