using UnityEngine;

public class QuestGoatBehavior : MonoBehaviour
{
    // A goat's state in its quest, kept in the save (GameData.goatsState).
    public enum GoatState
    {
        before_quest
    }
}
