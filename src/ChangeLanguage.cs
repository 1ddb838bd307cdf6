/*
 * Drives a language-selection screen: it highlights one flag image at a time, stores the choice as
 * the 1-based TranslationManager.language, and loads the configured scene. LanguageUI children
 * reach it by mouse through Change and Grow. When a joystick is detected, Update drives it
 * instead: the vertical axis picks index 0 or 1, and the confirm key plays a short pulse before
 * loading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ChangeLanguage : MonoBehaviour
{
	public Image[] languages;
	public Sprite[] disabledLanguages;
	public Sprite[] enabledLanguages;
	public GameObject joystickButn; 
	public string scene;
	/// <summary>
	/// Indexed by language-1, so it needs one entry per supported language.
	/// </summary>
	string[] btnTranslations = {"Pressione","Press","Pressione"};

	void Start(){
	    InputController.Initialize();
		// language is 1-based while the image arrays are 0-based, hence the -1; e.g. language 2
		// highlights languages[1].
		Change(TranslationManager.language-1);
		if(InputController.HasJoystick()){
			Debug.Log("has joustick ");
			joystickButn.SetActive(true);
			joystickButn.GetComponentInChildren<Text>().text = btnTranslations[TranslationManager.language-1];
		}
	}

	void Update(){
		if(InputController.HasJoystick()){
			Debug.Log(1);
			float movement = Input.GetAxis(InputController.GetInput(1));
			if(InputController.GetKeyDown(4)){
				// clicou em confirmar
				StartCoroutine(Click()); 
			}else if (movement > 0){ // up
				Change(0);
			}else if (movement < 0){ 
				Change(1);
			}
		}
	}
	
	/// <summary>
	/// Scales the current flag to 1.1 for 0.2 s and back for 0.2 s, so the scene loads about 0.4 s
	/// after confirm.
	/// </summary>
	IEnumerator Click(){
		Grow(true,TranslationManager.language-1);
		yield return new WaitForSeconds(0.2f);
		Grow(false,TranslationManager.language-1);
		yield return new WaitForSeconds(0.2f);
		SceneManager.LoadScene(scene);
	}

	/// <summary>
	/// Every image is reset to its disabled sprite first so only index ends enabled; the three
	/// arrays must be parallel and cover every index used.
	/// </summary>
	public void Change(int index){
		for(int i = 0; i < languages.Length; i++)
		{
			languages[i].sprite = disabledLanguages[i];
		}
		languages[index].sprite = enabledLanguages[index];
		TranslationManager.language = index+1;
	}

	public void Grow(bool grow, int index){
		if(grow){
			languages[index].rectTransform.localScale = new Vector3(1.1f,1.1f,1.1f);
		}else{
			languages[index].rectTransform.localScale = new Vector3(1f,1f,1f);
		}
	}

	public string GetScene(){
		return scene;
	}
}
