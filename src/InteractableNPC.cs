// A character the player talks to: the interaction starts its dialogue (LoadDialoguesXML npc id).
public class InteractableNPC : InteractableITEM
{
    public string npcName;

    public override void Interact(int action)
    {
        base.Interact(action);

        if (IsAvailable())
        {
            LoadDialoguesXML.instance.DoAction(npcName);
        }
        else
        {
            DialogueSystem.instance.SayFeedback(GetFeedbackText());
        }
    }
}
