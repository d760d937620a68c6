/*
 * A cross-promotion panel that hides the ad banner in Init and shows it again in Dispose; its
 * close-button and banner click handlers are wired on enable and cleared on disable, so they
 * respond only while the panel is active.
 */
using UnityEngine;

public class CrossPromoController : Controller.BaseController
{
    [SerializeField]
    private GameObject btnClose;
    [SerializeField]
    private UITexture banner;

    protected override void Init()
    {
        AdsManager.HideBanner();
    }

    protected override void Dispose()
    {
        AdsManager.ShowBanner();
    }

    /// <summary>
    /// Toggling active state makes Unity run OnEnable or OnDisable, rewiring the click handlers.
    /// </summary>
    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // Assignment replaces any existing onClick delegate rather than adding to it.
        UIEventListener.Get(btnClose).onClick = OnBtnCloseClicked;
        UIEventListener.Get(banner.gameObject).onClick = OnBannerClicked;
    }

    private void OnDisable()
    {
        UIEventListener.Get(btnClose).onClick = null;
        UIEventListener.Get(banner.gameObject).onClick = null;
    }

    /// <summary>
    /// Opens a fixed store page.
    /// </summary>
    void OnBannerClicked(GameObject go)
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.jigsaw.puzzles.craft");
    }

    void OnBtnCloseClicked(GameObject go)
    {
        destroyController();
    }
}
