/*
 * Blends the scene's look between two serialized Settings snapshots, "before" at currentValue 0
 * and "after" at 1. The blend covers fog, sun colour, sky camera background, the skybox transform
 * and its shader _Blend, wind values on two shared materials and grass waving on every listed
 * terrain. It runs in edit mode too, so dragging the slider previews the blend. Update reapplies
 * only when currentValue changes. RenderSettings, shared materials and terrain data outlive this
 * object, so OnDestroy writes the "before" look back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class EnvironmentSettingsController : MonoBehaviour {
    [System.Serializable]
    struct Settings {
        public float fogDensity;
        public Color fogColor;
        public Color sunColor;
        public Color skycameraBackgroundColor;

        public Vector3 skyboxPosition;
        public Vector3 skyboxRotation;
        public Vector3 skyboxScale;

        public float natureShakeTime;
        public float natureShakeWindSpeed;
        public float natureShakeBending;

        public float buildingShakeTime;
        public float buildingShakeWindSpeed;
        public float buildingShakeBending;

        public float grassWindSpeed;
        public float GrassWindSize;
        public float GrassWindBending;
    }

    [SerializeField]
    Settings before;
    [SerializeField]
    Settings after;
    [Range(0, 1)]
    public float currentValue;

    /// <summary>
    /// Starts at 0, so while currentValue stays 0 Update never applies anything and the scene keeps
    /// its current look.
    /// </summary>
    float previousValue;

    public Light sun;
    public Camera skyCamera;
    public Transform skybox;
    Material skyboxMaterial;

    public Material natureWaving;
    public Material buildingWaving;
    public Terrain[] terrains;

    // Use this for initialization
    IEnumerator Start() {
        // sharedMaterial, so the _Blend change reaches every renderer that uses this material.
        skyboxMaterial = skybox.GetComponent<Renderer>().sharedMaterial;
        // Resuming at the end of the first frame lets other objects' Awake and Start run first, so
        // PlayerAnimator.instance can already be set.
        yield return new WaitForEndOfFrame();

        if(PlayerAnimator.instance!=null && PlayerAnimator.instance.HasVeil()) {
            // UpdateSettings is called directly here, and the next Update sees 1 differing from
            // previousValue and applies it once more.
            currentValue = 1;
            UpdateSettings();
        }
    }

    // Update is called once per frame
    void Update() {
        if(currentValue != previousValue) {
            previousValue = currentValue;
            UpdateSettings();
        }
    }

    void OnDestroy() {
        currentValue = 0;
        UpdateSettings();
    }

    void UpdateSettings() {
        RenderSettings.fogColor = Color.Lerp(before.fogColor, after.fogColor, currentValue);
        RenderSettings.fogDensity = Mathf.Lerp(before.fogDensity, after.fogDensity, currentValue);
        if(sun != null) {
            sun.color = Color.Lerp(before.sunColor, after.sunColor, currentValue);
        }

        if(skyCamera != null) {
            skyCamera.backgroundColor = Color.Lerp(before.skycameraBackgroundColor, after.skycameraBackgroundColor, currentValue);
        }

        if(skybox != null) {
            skybox.localPosition = Vector3.Lerp(before.skyboxPosition, after.skyboxPosition, currentValue);
            // Angles are lerped as plain numbers, so halfway from 350 to 10 degrees gives 180, not
            // 0. This sets world rotation, while position and scale are local.
            skybox.rotation = Quaternion.Euler(Vector3.Lerp(before.skyboxRotation, after.skyboxRotation, currentValue));
            skybox.localScale = Vector3.Lerp(before.skyboxScale, after.skyboxScale, currentValue);
            skyboxMaterial.SetFloat("_Blend", currentValue);
        }

        if(natureWaving != null) {
            natureWaving.SetFloat("_ShakeTime", Mathf.Lerp(before.natureShakeTime, after.natureShakeTime, currentValue));
            natureWaving.SetFloat("_ShakeWindspeed", Mathf.Lerp(before.natureShakeWindSpeed, after.natureShakeWindSpeed, currentValue));
            natureWaving.SetFloat("_ShakeBending", Mathf.Lerp(before.natureShakeBending, after.natureShakeBending, currentValue));
        }

        if(buildingWaving != null) {
            buildingWaving.SetFloat("_ShakeTime", Mathf.Lerp(before.buildingShakeTime, after.buildingShakeTime, currentValue));
            buildingWaving.SetFloat("_ShakeWindspeed", Mathf.Lerp(before.buildingShakeWindSpeed, after.buildingShakeWindSpeed, currentValue));
            buildingWaving.SetFloat("_ShakeBending", Mathf.Lerp(before.buildingShakeBending, after.buildingShakeBending, currentValue));
        }

        foreach(Terrain terrain in terrains) {
            if(terrain != null) {
                // grassWindSpeed feeds strength, GrassWindSize feeds speed and GrassWindBending
                // feeds amount.
                terrain.terrainData.wavingGrassStrength = Mathf.Lerp(before.grassWindSpeed, after.grassWindSpeed, currentValue);
                terrain.terrainData.wavingGrassSpeed = Mathf.Lerp(before.GrassWindSize, after.GrassWindSize, currentValue);
                terrain.terrainData.wavingGrassAmount = Mathf.Lerp(before.GrassWindBending, after.GrassWindBending, currentValue);
            }
        }
    }
}
