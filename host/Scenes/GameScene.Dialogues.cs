// Dialogues in the game scene: Firmina, the NPC the player talks to (her dialogue id, animator and save id "Firmina").
using UnityEngine;
using UnityEngine.StandIn;

public static partial class GameScene
{
    static void BuildDialogues()
    {
        var f = B.Go("Firmina", new Vector3(-6, 0, 6));
        f.Add<CapsuleCollider>("center", new Vector3(0, 0.9f, 0), "height", 1.8f, "radius", 0.4f);
        var anim = f.AddComponent<Animator>();
        anim.DefaultState = "Idle";
        anim.AddClip(new AnimClip { Name = "Idle", Loop = true, Parameter = "state", Value = 0 });
        anim.AddClip(new AnimClip { Name = "Talk", Loop = true, Parameter = "state", Value = 1 });
        f.Add<NPCAnimator>("myAnim", anim, "myId", "Firmina");
        f.Add<InteractableNPC>("npcName", "Firmina", "actionType", InteractableActions.Action.TALK, "interactNameID", 25);
    }
}
