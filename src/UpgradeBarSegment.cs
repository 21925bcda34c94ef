/*
 * One segment of an upgrade bar showing a level number, value and symbol, lit or dimmed by fading
 * its image's alpha.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeBarSegment : MonoBehaviour
{
    public Text levelNumber, upgradeValue, upgradeSymbol;

    public Image segmentTexture;

    /// <summary>
    /// The lit state is read back from the rendered alpha; 0.8 lies between the dimmed 0.4 and the
    /// lit 1.
    /// </summary>
    public bool IsActive {
        get { return segmentTexture.canvasRenderer.GetAlpha() > 0.8f; }
    }

    public void Initialize(int levelNumber, int upgradeValue, string upgradeSymbol)
    {
        this.levelNumber.text = levelNumber.ToString();
        this.upgradeValue.text = "+" + upgradeValue;
        this.upgradeSymbol.text = upgradeSymbol.ToUpper();
    }

    public void Activate(bool activate, bool animate)
    {
        if(activate)
        {
            segmentTexture.CrossFadeAlpha(1, animate ? 0.6f : 0, true);
        }
        else
        {
            segmentTexture.CrossFadeAlpha(0.4f, animate ? 0.6f : 0, true);
        }
    }   
}
