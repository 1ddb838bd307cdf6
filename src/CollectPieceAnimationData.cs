/*
 * Execute enables the Animator and, TimeToHideObject seconds later, EndExecution disables it
 * again. PlayTheParticle spawns Particle through ParticlesPlayer at PositionToPlayTheParticle, or
 * at ObjectToHide when none is set, and plays FXToPlay unless it is NONE. Update toggles the
 * renderers while doFade is set.
 */
using UnityEngine;

//Esse script determina efeitos visuais e/ou sonoros das peças de jogo que são coletas

public class CollectPieceAnimationData : MonoBehaviour
{
    public SoundManager.FxIndexes FXToPlay = SoundManager.FxIndexes.ORATORY;

    public GameObject ObjectToHide;
    public float TimeToHideObject = 1.2f;
    public Animator Animator; 
    public Renderer[] Renderers;
    public string Particle;
    public GameObject PositionToPlayTheParticle;
    private float orignalValue = 1;

    private MaterialPropertyBlock[] mblocks;
    private bool doFade;
    private float endValue;

    public void Execute()
    {
        Animator.enabled = true;
        // Invoke finds EndExecution by name, so renaming that method breaks the timed stop without
        // a compile error.
        Invoke("EndExecution", TimeToHideObject); 
    }

    // Use this for initialization
    void Start()
    {
        orignalValue = 1f;

        // One property block per renderer, matched by index.
        mblocks = new MaterialPropertyBlock[Renderers.Length];

        for (int i = 0; i < Renderers.Length; i++)
        {
            mblocks[i] = new MaterialPropertyBlock();
        }
    }

    void InitFade()
    {
        doFade = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (doFade)
        {
            for (int i = 0; i < Renderers.Length; i++)
            {
                // While fading, every renderer is shown when orignalValue is 1 and hidden
                // otherwise.
                if(orignalValue == 1)
                {
                    Renderers[i].enabled = true;
                }
                else
                {
                    Renderers[i].enabled = false;
                }

                
            }
        }
    }

    private void ResetDoFade()
    {
        doFade = false;
        EndExecution();
    }

    public void EndExecution()
    {
        Animator.enabled = false;
    }

    public void PlayTheParticle()
    {
        if (PositionToPlayTheParticle == null)
            PositionToPlayTheParticle = ObjectToHide;

        ParticlesPlayer.instance.PlayParticle(Particle, PositionToPlayTheParticle.transform.position);
        if (FXToPlay != SoundManager.FxIndexes.NONE)
            SoundManager.instance.PlaySFX(FXToPlay);
    }

    public bool IsValid()
    {
        return true;
    }
}
