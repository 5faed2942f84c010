/*
 * Shows a yes/no dialog together with its parent, then runs the callback that Click picks before
 * hiding both.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmDialog : MonoBehaviour
{
    public GameObject parent;

    public Text text;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public delegate void MethodContainter();

    public event MethodContainter OnResultYes, OnResultNo;

    public void Show(MethodContainter onClickYes, MethodContainter onClickNo)
    {
        gameObject.SetActive(true);
        parent.SetActive(true);

        // Clearing first means only the handlers from the latest Show run. A null callback leaves
        // that event empty, so Click then only hides.
        OnResultYes = null;
        OnResultNo = null;
        OnResultYes += onClickYes;
        OnResultNo += onClickNo;
    }

    public void Click(bool yes)
    {
        // Callbacks run before the hide, so a callback that calls Show again ends with the dialog
        // hidden by the lines below.
        if (yes && OnResultYes != null) OnResultYes();
        else if (!yes && OnResultNo != null) OnResultNo();
        gameObject.SetActive(false);
        parent.SetActive(false);
    }

    /// <summary>
    /// Works like the other overload but also sets the message text. The no callback may be
    /// omitted.
    /// </summary>
    public void Show(string text, MethodContainter onClickYes, MethodContainter onClickNo = null)
    {
        gameObject.SetActive(true);
        parent.SetActive(true);

        OnResultYes = null;
        OnResultNo = null;
        OnResultYes += onClickYes;
        OnResultNo += onClickNo;
        this.text.text = text;
    }

}
