using UnityEngine;

// The ground marker where a crafted object goes: shown in front of the player while the game is in
// Placement, with the craft particles played there.
public class PlacementCursor : MonoBehaviour
{
    public GameObject cursorModel;
    public ParticleSystem[] craftParticles;
    public float distance = 1.5f;

    void OnEnable()
    {
        GameEvents.OnStateChanged += OnStateChanged;
    }

    void OnDisable()
    {
        GameEvents.OnStateChanged -= OnStateChanged;
    }

    void OnStateChanged(GameManager.States state)
    {
        cursorModel.SetActive(state == GameManager.States.Placement);
    }

    void Update()
    {
        if (GameManager.instance.GetState() == GameManager.States.Placement)
        {
            Transform player = PlayerControls.instance.transform;
            transform.position = player.position + player.forward * distance;
            transform.rotation = player.rotation;
        }
    }

    public void Leave()
    {
        cursorModel.SetActive(false);
        if (GameManager.instance.GetState() == GameManager.States.Placement)
        {
            GameManager.instance.SetState(GameManager.States.Playing);
        }
    }

    public void PlayCraftParticle(int index)
    {
        craftParticles[index].transform.position = transform.position;
        craftParticles[index].Play();
    }
}
