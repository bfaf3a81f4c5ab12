// Stand-in for the GIF player plugin's GifTexture: it "plays" a blank GIF, raising OnStartPlaying once,
// when it starts (in Start).
using UnityEngine;
using UnityEngine.Events;

public class GifTexture : MonoBehaviour
{
    public string url = "";
    public UnityEvent OnStartPlaying = new UnityEvent();

    bool started;

    public bool IsPlaying { get { return started; } }

    void Start()
    {
        if (started) return;
        started = true;
        OnStartPlaying.Invoke();
    }
}
