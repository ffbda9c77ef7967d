/*
 * Covers scene changes with a black-hole image on the canvas and fades the main camera's music. On
 * start the hole shrinks from full scale to nothing over 1.5 s while the music fades in over 10 s.
 * LoadScene reverses this and loads the named scene once the hole is full. The loading flag makes
 * each animation wait until the other has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TransitionController : MonoBehaviour
{
    public static TransitionController instance;
    public GameObject blackhole;
    public GameObject canvas;
    AudioSource music;

    float maxBlackholeScale=35f;
    float blackholeDuration=1.5f;
    float musicDuration=10f;

    bool loading;
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject); 
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        music=Camera.main.GetComponent<AudioSource>();
        if (SceneManager.GetActiveScene().name == "Start")
        {
            // The Start scene uses half the scale, 17.5 instead of 35.
            maxBlackholeScale /= 2;
        }
        StartCoroutine(ShrinkBlackhole());
        // Started by name because StopCoroutine with a string stops only coroutines started that
        // way, and LoadScene relies on this.
        StartCoroutine("StartMusic");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The black hole grows and the music fades over the same 1.5 s; the fade-in stops.
    /// </summary>
    public void LoadScene(string name){
        StartCoroutine(EnlargeBlackhole(name));
        StopCoroutine("StartMusic");
        StartCoroutine(EndMusic());
    }

    IEnumerator EnlargeBlackhole(string name){
        while(loading){
            yield return 0;
        }
        loading=true;
        GameObject temp=Instantiate(blackhole, canvas.transform,false);
        temp.transform.localScale=Vector3.zero;
        float timer=0f;
        while(timer<blackholeDuration){
            // Example: at 0.75 s the scale is 35*0.75/1.5 = 17.5.
            temp.transform.localScale=Vector3.one*maxBlackholeScale*timer/blackholeDuration;
            timer+=Time.deltaTime;
            yield return 0;
        }
        loading=false;
        SceneManager.LoadScene(name);
    }

    IEnumerator ShrinkBlackhole(){
        while(loading){
            yield return 0;
        }
        loading = true;
        GameObject temp = Instantiate(blackhole, canvas.transform,false);
        temp.transform.localScale = Vector3.one * maxBlackholeScale;
        float timer = blackholeDuration;
        while (timer > 0)
        {
            temp.transform.localScale = Vector3.one * maxBlackholeScale * timer / blackholeDuration;
            timer -= Time.deltaTime;
            yield return 0;
        }
        // Cleared before Destroy, so a waiting EnlargeBlackhole can begin on its next frame.
        loading = false;
        Destroy(temp);
    }

    IEnumerator StartMusic(){
        float timer=0f;
        music.volume=0f;
        while(timer<musicDuration){
            timer+=Time.deltaTime;
            music.volume=timer/musicDuration;
            yield return 0;
        }
        music.volume=1;
    }
    IEnumerator EndMusic()
    {
        float timer = 0f;
        // Starts from full volume, whatever level the fade-in had reached.
        music.volume = 1f;
        while (timer < blackholeDuration)
        {
            timer += Time.deltaTime;
            music.volume = 1-timer / blackholeDuration;
            yield return 0;
        }
        music.volume = 0;
    }
}
