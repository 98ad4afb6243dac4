/// <summary>
/// Pause menu whose buttons each close the menu and then invoke one optional parameterless callback
/// set by the owner, so where navigation goes is decided elsewhere. An unset callback just leaves
/// the menu closed.
/// </summary>
public class PauseMenu : MenuBase
{

    public delegate void MainMenuClickedDelegate();
    public MainMenuClickedDelegate OnMainMenuClicked;
    public delegate void OptionCLickedDelegate();
    public OptionCLickedDelegate OnOptionCLicked;
    public delegate void GuideClickedDelegate();
    public GuideClickedDelegate OnGuideClicked;
    public delegate void OfferDrawClickedDelegate();
    public OfferDrawClickedDelegate OnOfferDrawClicked;
    public delegate void AchievementsClickedDelegate();
    public AchievementsClickedDelegate OnAchievementsClicked;
    public delegate void RetryClickedDelegate();
    public RetryClickedDelegate OnRetryClicked;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Show()
    {
        Open();
    }

    public void MainMenuClicked()
    {
        // Close comes before the callback, so a handler that opens another menu finds this one
        // already closed.
        Close();
        if (OnMainMenuClicked != null)
        {
            OnMainMenuClicked();
        }
    }

    public void OptionsClicked()
    {
        Close();
        if (OnOptionCLicked != null)
        {
            OnOptionCLicked();
        }
    }

    public void GuideClicked()
    {
        Close();
        if (OnGuideClicked != null)
        {
            OnGuideClicked();
        }
    }

    public void OfferDrawClicked()
    {
        Close();
        if (OnOfferDrawClicked != null)
        {
            OnOfferDrawClicked();
        }
    }

    public void AchievementsClicked()
    {
        Close();
        if (OnAchievementsClicked != null)
        {
            OnAchievementsClicked();
        }
    }

    public void RetryClicked()
    {
        Close();
        if(OnRetryClicked != null)
        {
            OnRetryClicked();
        }
    }
}
