/*
 * Mouse handler for one flag image under ChangeLanguage: hovering selects its index, pressing
 * enlarges it, and releasing restores its size and loads the parent's scene half a second later.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LanguageUI : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler, IPointerUpHandler
{

	public int index;
	ChangeLanguage parentUI;
	void Start () {
		// Looked up in the parents at Start, so a ChangeLanguage must sit above this object.
		parentUI = GetComponentInParent<ChangeLanguage>();
	}
	void Update () {	}

    public void OnPointerEnter(PointerEventData eventData)
    {
        parentUI.Change(index);
	}

	public void OnPointerDown(PointerEventData eventData)
    {
		parentUI.Grow(true,index);
	}

	public void OnPointerUp(PointerEventData eventData)
    {
		parentUI.Grow(false,index);
		Invoke("CallScene",0.5f);
	}

	void CallScene(){
		UnityEngine.SceneManagement.SceneManager.LoadScene(parentUI.GetScene());
	}
}
