/*
 * Shows one save slot. It is filled from a '|'-separated info string with a quest name, an image
 * and info text, or else it shows a translated empty label. Its background and icon alpha come
 * from the colours of the owning PickSlot, depending on whether the slot is selected and whether
 * it is empty. Pointer hover and left clicks are passed to PickSlot with this slot's index. Enable
 * and FillSlot call Init themselves in case they run before Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SlotSave : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler
{
    [SerializeField] private RectTransform glow = null;
    [SerializeField] private Image glowImg = null;
    [SerializeField] private Text emptyText = null;
    [SerializeField] private Text questNameText = null;
    [SerializeField] private Text infoText = null;
    [SerializeField] private Image face = null;
    public PickSlot pickSlotScript = null;
    public int index = 0;
    private bool empty = true;
    private Image img = null;
    [SerializeField] private RectTransform borderRect;

    /// <summary>
    /// Folder under Resources where slot images are loaded; infoArray[1] is appended to it.
    /// </summary>
    private readonly string PATH_IMAGES = "QuestImages/SlotsSave/"; //Path que ficam imagens armazenadas

    private RectTransform rct;

    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        img = GetComponent<Image>();
        rct = GetComponent<RectTransform>();
    }

    /// <summary>
    /// On enable, the glow object is moved under this slot and centred on it. On disable, only its
    /// image is hidden and its parent stays the same.
    /// </summary>
    public void EnableGlow(bool value)
    {
        if (value)
        {
            //Enable
            glow.transform.SetParent(this.transform);
            glow.transform.localPosition = Vector3.zero;
            glowImg.enabled = true;
        }
        else
        {
            //Disable
            glowImg.enabled = false;
        }
    }

    /// <summary>
    /// Empty and filled slots get the same selected background; a filled slot also shows its face
    /// fully opaque.
    /// </summary>
    public void Enable()
    {
        if (img == null)
        {
            Init();
        }

        if (empty)
        {
            //Se estiver vazio, mudar cor - brilho
            img.color = pickSlotScript.selectedFilledSlotBG;
        }
        else
        {
            img.color = pickSlotScript.selectedFilledSlotBG;
            face.color = new Color(face.color.r, face.color.g, face.color.b, 1);
        }
    }

    /// <summary>
    /// A filled slot dims its face to the alpha set by PickSlot and keeps showing its quest
    /// details.
    /// </summary>
    public void Disable()
    {
        if (empty)
        {
            //Se estiver vazio, mudar cor - sem brilho
            img.color = pickSlotScript.emptySlotBG;
        }
        else
        {
            //Se nao, mostra nome e imagem dessa quest
            img.color = pickSlotScript.notSelectedFilledSlotBG;
            face.color = new Color(face.color.r, face.color.g, face.color.b, pickSlotScript.GetIconAlpha());
        }
    }

    /// <summary>
    /// Fills the slot only when info is not empty and contains no 'x'; any 'x' anywhere clears the
    /// slot.
    /// </summary>
    public void SetSlotInfo(string info)
    {
            if (info != string.Empty && info.Split('x').Length < 2)
            {
            FillSlot(info);
            }
            else
            {
                ClearSlot();
            }
    }

    /// <summary>
    /// Reads the fields as 0 name, 1 image name, 2 optional info text and 3 optional ';'-separated
    /// translated names. Index 3 is picked by TranslationManager.language - 1, so
    /// "Q|pic|2h|Nome;Name" with language 2 shows "Name".
    /// </summary>
    private void FillSlot(string info)
    {
        if (img == null)
        {
            Init();
        }

        empty = false;
        emptyText.gameObject.SetActive(false);
        img.color = pickSlotScript.notSelectedFilledSlotBG;
        face.color = new Color(face.color.r, face.color.g, face.color.b, pickSlotScript.GetIconAlpha());
        face.enabled = true;
        string[] infoArray = info.Split('|');
        string[] splitQuestNames = null;
        if (infoArray.Length > 3 && infoArray[3] != string.Empty)
        {
            splitQuestNames = infoArray[3].Split(';');
        }

        string name = infoArray[0];
        if (splitQuestNames != null)
        {
            name = splitQuestNames[TranslationManager.language - 1];
        }
        questNameText.text = name;
        face.sprite = Resources.Load<Sprite>(PATH_IMAGES + infoArray[1]);
        if (infoArray.Length > 2)
        {
            infoText.text = infoArray[2];
        }

        questNameText.gameObject.SetActive(true);
        infoText.gameObject.SetActive(true);
    }

    private void ClearSlot()
    {
        questNameText.gameObject.SetActive(false);
        infoText.gameObject.SetActive(false);

        empty = true;
        face.enabled = false;
        // The empty label is translated each time the slot is cleared and shown in upper case.
        emptyText.text = LoadUITexts.instance.GetTranslatedText((int)LoadUITexts.index.SLOT_DELETE_SAVE).ToUpper();
        emptyText.gameObject.SetActive(true);
    }

    public bool IsEmpty()
    {
        return empty;
    }

    /// <summary>
    /// Hover selects this slot only while PickSlot reports a vertical axis of 0, so the mouse does
    /// not take over from a stick that is moving.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        //Selecionar novo elemento caso o analógico nao esteja sendo usado
        if (pickSlotScript.GetVerticalAxis() == 0)
            pickSlotScript.SelectSlot(index);
    }

    /// <summary>
    /// Shows the face object again after a delete is cancelled, without changing the slot's
    /// contents.
    /// </summary>
    public void CancelDeleting()
    {
        face.gameObject.SetActive(true);
    }

    public void EndDeleting()
    {
        ClearSlot();
        face.gameObject.SetActive(true);
    }

    /// <summary>
    /// Only left clicks are passed on; other buttons do nothing.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        //Botao esquerdo
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            pickSlotScript.SlotMouseClick(index);
        }
    }

    public RectTransform GetButtonRectTransform()
    {
        return rct;
    }

    public RectTransform GetBorderRectTransform()
    {
        return borderRect;
    }
}
