/*
 * Quest info panel; Show and Hide only call the base class, and Start is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BaseFrame;

public class InGame_QuestInfoController : ViewController
{
    void Start()
    {

    }

    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }
}
