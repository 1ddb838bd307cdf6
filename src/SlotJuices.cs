/*
 * Turns every object in m_slotJuices on or off together, and returns the RectTransform assigned in
 * the inspector.
 */
using UnityEngine;

public class SlotJuices : MonoBehaviour
{
    [SerializeField] private GameObject[] m_slotJuices;
    [SerializeField] private RectTransform m_Rect;

    public void Show()
    {
        for (int i = 0; i < m_slotJuices.Length; i++)
        {
            m_slotJuices[i].SetActive(true);
        }
    }

    public void Hide()
    {
        for (int i = 0; i < m_slotJuices.Length; i++)
        {
            m_slotJuices[i].SetActive(false);
        }
    }

    public RectTransform GetRectTransform()
    {
        return m_Rect;
    }
}
