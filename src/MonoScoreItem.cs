/*
 * Floats a "+score" label that fades in while rising and growing for 1.5 seconds, then fades out
 * and removes itself. When it disappears it asks the fight info panel to refresh the score.
 */
using UnityEngine;
using CS.Codes.UI;
public class MonoScoreItem : MonoBehaviour {
    public UILabel scoreLbl;

    private Transform myTrans;
    private float startTime;

    private int addScore;
    private bool isFadeOuting;

    Vector3 destinationPos = new Vector3(0, 0, 0);
	// Use this for initialization
	void Start () 
    {
        startTime = Time.time;
        myTrans = transform;
        destinationPos = new Vector3(-80, Screen.height / 2 - 70);

        // The label starts transparent and rises to full alpha at 1.1 per second, which takes
        // about 0.9 seconds.
        scoreLbl.alpha = 0;
	}
    public void Init(int score)
    {
        this.addScore = score;
        scoreLbl.text = "+" + score.ToString();
    }
    void Update()
    {
        if (isFadeOuting)
        {
            // Fading stops at 0.3 rather than 0: going from 1.0 to 0.3 at 1.25 per second takes
            // about 0.56 seconds.
            if (scoreLbl.alpha > 0.3f)
            {
                scoreLbl.alpha -= Time.deltaTime * 1.25f;
            }
            else
            {
                // The score display is refreshed only when the floating label goes away, not when
                // it appears.
                MonoFightInfoPanel.GetInstance().RefreshScore();
                DestroyImmediate(this.gameObject);
            }
        }
        else
        {
            if (scoreLbl.alpha < 1.0f)
            {
                scoreLbl.alpha += Time.deltaTime * 1.1f;
            }
            Vector3 v = myTrans.localPosition;
            // For 1.5 seconds after Start the label rises 70 units per second and grows 0.2 scale
            // per second; after that the fade-out begins.
            if (Time.time - startTime <= 1.5f)
            {
                myTrans.localScale += Time.deltaTime * Vector3.one * 0.2f;
                myTrans.localPosition = new Vector3(v.x, v.y + Time.deltaTime * 70, v.z);
            }
            else
            {
                isFadeOuting = true;
            }
        }  
    }
}
