/*
 * Hides the torch at start, then shows or hides it on each 3 key press. Each toggle copies its
 * active state into PlayerControls.isHoldingTorch.
 */
using UnityEngine;

public class TorchController : MonoBehaviour
{
    public Torch torch;

    private void Start()
    {
        torch.gameObject.SetActive(false);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            torch.gameObject.SetActive(!torch.gameObject.activeSelf);
            PlayerControls.instance.isHoldingTorch = torch.gameObject.activeSelf;
        }
    }
}
