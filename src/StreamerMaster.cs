/*
 * Spawns pairs of sprite streamers across the screen width, shrinks, slows and dims each pair
 * along a sine curve, and scrolls them down every frame, wrapping them back above the view.
 * CreateStreamers fills the two parallel arrays that MoveStreamers and RecolorStreamers index
 * together, and TitleMaster supplies the scroll rate and the red tint.
 */
using UnityEngine;
using System.Collections;

public class StreamerMaster : MonoBehaviour {
    const float DIMMER = 0.8f;
    public GameObject[] streamerPrefabs;
    private GameObject[] streamers;
    private float[] streamerSpeed;
    public TitleMaster tm;

    public int count;

    void Start() {
        tm = GetComponent<TitleMaster>();
    }

    public void CreateStreamers() {
        streamers = new GameObject[count + 2];
        streamerSpeed = new float[count + 2];

        Vector3 pos;
        float scale;

        float screenSize = Camera.main.orthographicSize * Camera.main.aspect;

        // Each step places a pair at x = s * (2w / count) - w; with count 4 the pairs sit at -w, 0
        // and +w. The second sprite of a pair drops between 1 and 1.5 orthographic sizes lower.
        for (int s = 0; s < count + 2; s += 2) {
            pos = new Vector3(s * (screenSize * 2 / count) - screenSize,
                              Random.Range(0, Camera.main.orthographicSize));
            streamers[s] = (GameObject)Instantiate(streamerPrefabs[Random.Range(0, 3)],
                                                   pos, transform.rotation);
            pos += new Vector3(0,
                               Random.Range(-Camera.main.orthographicSize, -Camera.main.orthographicSize * 1.5f));
            streamers[s + 1] = (GameObject)Instantiate(streamerPrefabs[Random.Range(0, 3)],
                                                       pos, transform.rotation);
        }

        for (int s = 0; s < count + 2; s += 1) {
            scale = Random.Range(1f, 2f);
            // Integer division in s / 2 * 2 gives both sprites of a pair the same value. With
            // count 4, s = 2 or 3 yields sin(PI/2) + 1 = 2, so that pair is half size with speed
            // .5 / 2 * 1.5 = .375.
            scale = Mathf.Sin(s / 2 * 2 * (Mathf.PI / count)) + 1.0f;

            streamerSpeed[s] = .5f / scale;
            streamers[s].transform.localScale /= scale;

            streamerSpeed[s] *= 1.5f;

            // Faster streamers lerp further toward red, so the smaller, slower ones stay darker,
            // which gives a sense of depth.
            streamers[s].GetComponent<SpriteRenderer>().color = Color.Lerp(Color.black, tm.gRed, streamerSpeed[s] * DIMMER) ;
            DontDestroyOnLoad(streamers[s]);
            streamers[s].transform.parent = transform;
        }
    }

    /// <summary>
    /// Shows every streamer white for 0.1 seconds, then restores the speed-based tint.
    /// </summary>
    public IEnumerator FlashStreamers() {
        RecolorStreamers(true);
        yield return new WaitForSeconds(0.1f);
        RecolorStreamers(false);
    }

    /// <summary>
    /// Requires CreateStreamers to have run; calling RecolorStreamers(false) brings the tint back.
    /// </summary>
    public void HideStreamers() {
        for (int i = 0; i < streamers.Length; i++) {
            streamers[i].GetComponent<SpriteRenderer>().color = Color.black;
        }
    }

    public void RecolorStreamers(bool white) {
        if (streamers != null) {
            for (int i = 0; i < streamers.Length; i++) {
                if (white) {
                    streamers[i].GetComponent<SpriteRenderer>().color = Color.white;
                } else {
                    streamers[i].GetComponent<SpriteRenderer>().color = Color.Lerp(Color.black, tm.gRed, streamerSpeed[i] * DIMMER);
                }
            }
        }
    }

    void MoveStreamers() {
        float scrollAmount = Camera.main.orthographicSize * 1.3f;

        for (int s = 0; s < streamers.Length; s++) {
            streamers[s].transform.Translate(Vector3.down * streamerSpeed[s] * tm.scrollSpeed * Time.deltaTime);
            // Once a streamer falls 1.3 units below the view, it jumps to 1.3 orthographic sizes
            // above center and keeps its x.
            if (streamers[s].transform.position.y < -Camera.main.orthographicSize - 1.3f) {
                streamers[s].transform.position = new Vector3(streamers[s].transform.position.x,
                                                             scrollAmount);
            }
        }
    }

    // Update is called once per frame
    void Update() {
        MoveStreamers();
    }
}
