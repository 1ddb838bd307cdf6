/*
 * Fades a set of renderers by driving a _Transparency shader value. Start swaps each renderer's
 * shader for one found by name. Each frame, t moves at 0.5 per second toward maximum while
 * onTranstionTest is true, or toward minimum otherwise. The value is then written to every
 * renderer, along with render queue 2000 or 2900.
 */
using UnityEngine;

public class collisionCameraAlpha : MonoBehaviour
{
    public Renderer[] newRenderer;
    float t=0;
    public float minimum;
    public float maximum= 1;
    public bool onTranstionTest = true;

    // Start is called before the first frame update
    void Start()
    {
        for(int i=0; i<newRenderer.Length; i++){
            newRenderer[i].material.shader = Shader.Find("UNOShader/_Library/UNLIT/UNOShaderUNLIT Transparent Diffuse VertexCol SH ");
        }
    }

    // Update is called once per frame
    void Update()
    {

            // Lerp runs once per renderer per frame, so t moves 0.5 per second times the array
            // length. With two renderers, going from 0 to 1 takes one second.
            for(int i=0; i<newRenderer.Length; i++){

                if(onTranstionTest){
                    Lerp();
                    newRenderer[i].material.SetFloat("_Transparency", t);
                    newRenderer[i].material.renderQueue=2000;
                    
                }
                else{
                   Lerp();
                   newRenderer[i].material.SetFloat("_Transparency", t);
                   newRenderer[i].material.renderQueue=2900;

                }
            }
        
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag=="MainCamera"){}
    }

    void OnTriggerExit(Collider other){
                if(other.tag=="MainCamera"){}

    }


    /// <summary>
    /// t is clamped only on the side it is moving toward: maximum while rising, minimum while
    /// falling.
    /// </summary>
    void Lerp(){ 

        if(onTranstionTest){
        t+= 0.5f* Time.deltaTime;
        if(t > maximum){
            t = maximum;
        }
        }

        if(!onTranstionTest){
        t -= 0.5f * Time.deltaTime;
           if(t < minimum){

            t = minimum;

           }
            
        }


        }

}
