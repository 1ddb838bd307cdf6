// Dialogues in the game scene: Firmina, the NPC the player talks to (her dialogue id, animator and save id "Firmina").
using UnityEngine;
using UnityEngine.StandIn;

public static partial class GameScene
{
    static void BuildDialogues()
    {
        var f = Builder.Go("Firmina", new Vector3(-6, 0, 6));
        f.Add<CapsuleCollider>("center", new Vector3(0, 0.9f, 0), "height", 1.8f, "radius", 0.4f);
        var anim = f.AddComponent<Animator>();
        anim.DefaultState = "Idle";
        anim.AddClip(new AnimClip { Name = "Idle", Loop = true, Parameter = "state", Value = 0 });
        anim.AddClip(new AnimClip { Name = "Talk", Loop = true, Parameter = "state", Value = 1 });
        f.Add<NPCAnimator>("myAnim", anim, "myId", "Firmina");
        f.Add<InteractableNPC>("npcName", "Firmina", "actionType", InteractableActions.Action.TALK, "interactNameID", 25);
        // the dialogue and feedback boxes show at full alpha whenever the dialogue system activates them; E while typing shows the rest of the line at once
        foreach (var box in new[] { "DialogueBox", "FeedbackBox" })
        {
            Hud.Find(box).GetComponent<CanvasGroup>().alpha = 1;
            Hud.Find(box).GetComponent<DialogueBox>().jumpSpeed = 10000f;
        }
    }
}
