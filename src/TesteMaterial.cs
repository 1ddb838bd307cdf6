/*
 * Sets the _RimColor shader property on the listed renderers two ways: key 1 through
 * Renderer.material, which gives each renderer its own material instance, and key 2 through one
 * MaterialPropertyBlock per renderer, leaving the shared material unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class TesteMaterial : MonoBehaviour
{
    public List<Renderer> renderers;
    [SerializeField]
    public MaterialPropertyBlock[] m_propBlock;
    void Start()
    {
        InitMaterialPropertyBlock();
    }

    public void InitMaterialPropertyBlock()
    {
        m_propBlock = new MaterialPropertyBlock[renderers.Count];
        for (int i = 0; i < m_propBlock.Length; i++)
        {
            m_propBlock[i] = new MaterialPropertyBlock();
        }
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            for (int i = 0; i < renderers.Count; i++)
            {
                renderers[i].material.SetColor("_RimColor", Color.yellow);
            }


        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            for (int i = 0; i < renderers.Count; i++)
            {
                // Reading the current block first keeps any other overrides; blocks match
                // renderers by index, so a list grown after Start needs InitMaterialPropertyBlock
                // again.
                renderers[i].GetPropertyBlock(m_propBlock[i]);
                m_propBlock[i].SetColor("_RimColor", Color.green);
                renderers[i].SetPropertyBlock(m_propBlock[i]);
            }
        }



    }
}
