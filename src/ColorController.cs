using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// freeColors holds the entries of colors that are not busy. Both lists share the same instances,
/// so reference comparison finds them.
/// </summary>
public class ColorController : MonoBehaviour {

    [System.Serializable]
    public class ColorMassive {
        [Tooltip ("Random color, that can be assigned to player.")]
        public Color color;         //Random color, that can be assigned to player.
        [Tooltip ("Color is busy.")]
        public bool isBusy;         //Color is busy.
    }

    public ColorMassive[] colors;    //Reservoir of colors.

    private List<ColorMassive> freeColors = new List<ColorMassive>();
    private Color helpColor;
    private int rIndex;
    private bool initialized;

    void Start() {
        Init ();
    }

    public void Init() {
        if (!initialized) {
            foreach (ColorMassive color in colors) {
                freeColors.Add (color);
            }
            initialized = true;
        }
    }

    /// <summary>
    /// Returns a random color.
    /// </summary>
    public Color GetRandomColor() {
        // freeColors must not be empty: Random.Range(0, 0) returns 0 and the index then throws.
        rIndex = Random.Range (0, freeColors.Count);  

        helpColor = freeColors[rIndex].color;

        for (int i = 0; i < colors.Length; i++) {
            if (colors[i] == freeColors[rIndex]) {
                colors[i].isBusy = true;
            }
        }

        freeColors.Remove (freeColors[rIndex]);

        return helpColor;
    }

    /// <summary>
    /// Returns first available color.
    /// </summary>
    public Color GetColor (int _index) {
        // _index must lie within colors. A busy slot falls back to a random free colour.
        if (!colors[_index].isBusy) {
            colors[_index].isBusy = true;
            freeColors.Remove (colors[_index]);
            return colors[_index].color;
        }

        return GetRandomColor ();
    }

    /// <summary>
    /// Makes color free for player.
    /// </summary>
    public bool SetFreeColor (Color _color) {
        // Frees only the first entry with that colour. An entry that is already free is not added
        // to freeColors again.
        for (int i = 0; i < colors.Length; i++) {
            if (colors[i].color == _color) {
                colors[i].isBusy = false;
                if (!freeColors.Contains (colors[i])) {
                    freeColors.Add (colors[i]);
                }
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Clearing initialized lets Init refill freeColors from colors.
    /// </summary>
    public void Reset () {
        freeColors.Clear ();
        foreach (ColorMassive color in colors) {
            color.isBusy = false;
        }
        initialized = false;
        Init ();
    }

    /// <summary>
    /// Frees every entry with that colour and returns nothing.
    /// </summary>
    public void SetColorFree (Color _color) {
        for (int i = 0; i < colors.Length; i++) {
            if (colors [i].color == _color) {
                colors [i].isBusy = false;
                if (!freeColors.Contains (colors [i])) {
                    freeColors.Add (colors [i]);
                }
            }
        }
    }
}
