/*
 * Writes a passed string into the dialogue variable named by the serialized field m_variableName.
 */
using UnityEngine;

public class ChangeDialogueVariable : MonoBehaviour
{
    [SerializeField]
    string m_variableName;

    public void ChangeVariable(string variable)
    {
        LoadDialoguesXML.instance.SetVariable(m_variableName, variable);
    }
}
