/*
 * On Awake, fills each assigned Text with its translated string from LoadUITexts, optionally
 * widening the matching containers to fit.
 */
using UnityEngine;
using UnityEngine.UI;

public class TranslateText : MonoBehaviour
{
    [SerializeField] private Text[] m_texts;
    /// <summary>
    /// Parallel to m_texts, as is m_containers when adjusting is on.
    /// </summary>
    [SerializeField] private int[] m_IDs;
    [SerializeField] private bool m_adjustContainer;
    [SerializeField] private RectTransform[] m_containers;

    private void Awake()
    {
        for (int i = 0; i < m_texts.Length; i++) {
            m_texts[i].text = LoadUITexts.instance.GetTranslatedText(m_IDs[i]);

            if (m_adjustContainer) {
                AdjustContainerRects(i);
            }
        }
        
    }

    private void AdjustContainerRects(int index)
    {
        // Width becomes the preferred text width plus 45 units of padding, and the height is kept;
        // e.g. 100 gives 145.
        m_containers[index].sizeDelta = new Vector2(m_texts[index].preferredWidth + 30 + 15, m_containers[index].sizeDelta.y);
    }
}
