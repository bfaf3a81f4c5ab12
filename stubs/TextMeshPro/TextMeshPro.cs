// Stand-in for TextMesh Pro (TMPro.TextMeshPro): the world-space text component, holding its text and colour.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        [SerializeField] string m_text = "";
        public Color color = Color.white;

        public string text
        {
            get { return m_text; }
            set { m_text = value; }
        }
    }
}
