/*
 * Shows a short animated tip in either the lobby panel or the battle panel. Show and ShowInBattle
 * set the text, activate the panel, restart its animator state from time 0 and remember that
 * animator. Update watches the remembered animator and, once its state passes 95% of normalized
 * time, deactivates both panels and this GameObject. TipsSystem activates the GameObject before
 * each Show, which is what lets Update run again.
 */
using UnityEngine;
using UnityEngine.UI;


public class TipsMediator : MonoBehaviour
{
    public Transform tipInLobby;

    public Transform tipInBattle;

    private Text t1, t2;

    private Animator a1, a2,currentAni;

    void Awake()
    {
        // Looked up once here; each tip transform must contain a Text and an Animator among its
        // children.
        t1 = tipInLobby.GetComponentInChildren<Text>();
        t2 = tipInBattle.GetComponentInChildren<Text>();
        a1 = tipInLobby.GetComponentInChildren<Animator>();
        a2 = tipInBattle.GetComponentInChildren<Animator>();
        Debug.Log(t1);
    }

    public void Show(string content)
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(gameObject.GetComponent<RectTransform>());
        t1.text = content;
        tipInLobby.gameObject.SetActive(true);
        // Layer 0 at normalized time 0 restarts the "tips" state even if it is already playing.
        a1.Play("tips", 0, 0);
        currentAni = a1;
    }

    public void ShowInBattle(string content)
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(gameObject.GetComponent<RectTransform>());
        t2.text = content;
        tipInBattle.gameObject.SetActive(true);
        a2.Play("tips 1", 0, 0);
        currentAni = a2;
    }

    // Update is called once per frame
    void Update()
    {
        // normalizedTime is read for the state currently playing on layer 0 of the remembered
        // animator; above 0.95 the tip counts as finished.
        if (currentAni.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f)
        {
            if (tipInLobby.gameObject.activeSelf)
            {
                tipInLobby.gameObject.SetActive(false);
            }

            if (tipInBattle.gameObject.activeSelf)
            {
                tipInBattle.gameObject.SetActive(false);
            }

            gameObject.SetActive(false);
        }
    }
}
