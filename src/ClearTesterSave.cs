/*
 * On the first run for a given build-version key, deletes save slots 0 to 3, records the key,
 * selects the highest quality level, turns vsync off and flushes PlayerPrefs.
 */
using UnityEngine;

public class ClearTesterSave : MonoBehaviour
{
    [SerializeField] string m_buildVersion;
    void Start()
    {
        if (!PlayerPrefs.HasKey(m_buildVersion))
        {
            SaveLoadManager.DeleteSavedSlot("0");
            SaveLoadManager.DeleteSavedSlot("1");
            SaveLoadManager.DeleteSavedSlot("2");
            SaveLoadManager.DeleteSavedSlot("3");
            PlayerPrefs.SetInt(m_buildVersion, 1);

            int qualityLevels = QualitySettings.names.Length;
            // Index of the last entry, so with six levels this selects 5.
            QualitySettings.SetQualityLevel(qualityLevels-1);
                
            SaveLoadManager.SaveVSync(false);

            PlayerPrefs.Save();
        }
    }
}
