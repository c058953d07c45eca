/*
 * Tints the renderer red for palettes 2, 3 and 5 and green otherwise. The tint starts 25%
 * darkened, then pulses toward black each frame from TitleMaster's beat values.
 */
using UnityEngine;

public class TitleColor : MonoBehaviour {
    TitleMaster tm;
    Renderer rend;

    void Start() {
        tm = GameObject.Find("TitleMaster").GetComponent<TitleMaster>();
        Color startColor = GetColor();
        startColor = Color.Lerp(startColor, Color.black, 0.25f);
        rend = GetComponent<Renderer>();
        rend.material.SetColor("_Color", startColor);
    }

    Color GetColor() {
        if (tm.curPalette == 2 || tm.curPalette == 3 || tm.curPalette == 5) {
            return tm.gRed;
        } else {
            return tm.gGreen;
        }
    }

    void OnEnable() {
        // OnEnable can run before Start, so TitleMaster is also looked up here.
        if (tm == null) {
            tm = GameObject.Find("TitleMaster").GetComponent<TitleMaster>();
        }

        if (GetComponent<Renderer>() != null) {
            rend = GetComponent<Renderer>();
            Color startColor = GetColor();
            startColor = Color.Lerp(startColor, Color.black, 0.25f);
            rend.material.SetColor("_Color", startColor);
        }
    }

    void Update() {
        Color c = GetColor();
        // With f = (BeatLength - Quantize) / BeatLength, 0.5 - |0.5 - f| peaks at 0.5 when f is
        // 0.5 and falls to 0 at f = 0 or 1; f = 0.25 darkens by 0.25.
        c = Color.Lerp(c, Color.black,
                       0.5f - Mathf.Abs(0.5f - (tm.mum.BeatLength(2) - tm.mum.Quantize(2)) / tm.mum.BeatLength(2)));

        rend.material.SetColor("_Color", c);
    }
}
