/*
 * Keeps a single music object alive across scene loads and plays its assigned clip once it starts.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicPlayer : MonoBehaviour
{
        AudioSource a_src;
        public AudioClip a_clip;
        bool created = false;
        public static MusicPlayer instance;
        void Awake()
        {
                // The first instance to wake claims the static slot and survives scene changes.
                if (instance == null)
                {   
                        instance = this;
                        DontDestroyOnLoad(gameObject);
                }
                else if (instance != this)
                {
                        // Any later copy destroys its own whole object, so only the first keeps
                        // playing.
                        Destroy(gameObject);
                }    
         }
        void Start()
        {
         a_src = GetComponent<AudioSource>();
                // With no clip assigned, the source keeps its own clip and is not started.
                if (a_clip != null)
                {
                  a_src.clip = a_clip;
           a_src.Play();
         }
        }
        void Update()
        {
        }
}
