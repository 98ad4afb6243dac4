/*
 * A two-page guide menu that returns to page one when it starts and whenever Show opens it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideMenu : MenuBase
{
    public GameObject Page1;
    public GameObject Page2;

	void Start()
	{
        ShowPage1();
	}

    public void Show()
    {
        ShowPage1();

        Open();
    }


	void Update()
	{

	}

    public void ShowPage1()
    {
        Page1.SetActive(true);
        Page2.SetActive(false);
    }

    public void ShowPage2()
    {
        Page1.SetActive(false);
        Page2.SetActive(true);
    }
}
