/*
 * Marks a scene position for cinematics. When the load event fires, it stores its world position
 * under its index in CinematicCamera.cinematicPoints and, if asked, destroys its own object.
 */
using UnityEngine;

public class CinematicPoint : MonoBehaviour
{
    #region Variaveis
    
    [SerializeField]
    public int index;
    #endregion

    #region OnEnable e OnDisable

    void OnEnable()
    {
        GameEvents.OnEndLoadCinematicsXML += MarkPositionOnIndexOnCinematicCamera;
    }

    void OnDisable()
    {
        GameEvents.OnEndLoadCinematicsXML -= MarkPositionOnIndexOnCinematicCamera;
    }

    #endregion

    #region Auto Inicializado

    /// <summary>
    /// The first point with a given index wins; later ones are logged and not stored. This method
    /// needs cinematicPoints to exist, and CinematicCamera.Awake creates it.
    /// </summary>
    public void MarkPositionOnIndexOnCinematicCamera(bool deletePoints)
    {
        if (CinematicCamera.cinematicPoints.ContainsKey(index))
        {
            print("ERROR - Cinematic Point duplicado: " + index);
        }
        else
        {
            CinematicCamera.cinematicPoints.Add(index, transform.position);
        }

        if (deletePoints)
        {
            Destroy(this.gameObject);
        }
    }

    #endregion
}
