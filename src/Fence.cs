/*
 * An interactable that either runs a dialogue action or opens a gate through its parent's
 * Animator, depending on state.
 */
using UnityEngine;

public class Fence : InteractableITEM
{
    public string fenceName;
    Animator anim;
    int state = 1;

	// Use this for initialization
	void Start () {
        anim = transform.parent.GetComponent<Animator>();
    }

    public override void Interact(int index)
    {

        // The switch reads the actionIndex field, not the index parameter. With state at its
        // initial 1, action 0 opens the fence.
        switch (actionIndex)
        {
            case 0:
                if (state == 0)
                {
                    LoadDialoguesXML.instance.DoAction(fenceName);
                    if (particlesOnInteracting != string.Empty)
                    {
                        ParticlesPlayer.instance.PlayParticle(particlesOnInteracting, transform.position);
                    }
                }
                else {
                    OpenFence();
                }
                break;
            default:
                break;
        }
    }

    void OpenFence()
    {
        anim.SetTrigger("open");
    }
}
