using UnityEngine;
using Xunit;

[Collection("Engine")]
public class UiManagerTests
{
    public UiManagerTests()
    {
        SUIMngr.GetInstance().FiniSUI();
        TestGame.UseRepoContent();
        SUIMngr.GetInstance().InitSUI();
    }

    // A window without a top bar: its instance is a plain object under the UI panel.
    class TestWindow : SUIWindow
    {
        protected override bool OnWinBaseInit(GameObject parent)
        {
            wgInstance = new GameObject("test_window");
            wgInstance.transform.parent = parent.transform;
            return true;
        }
        protected override void OnWinBaseFinish() { }
        protected override bool OnWinBaseRefresh() { return true; }
    }

    class TestWidget : SUIWidget
    {
        public GameObject instance { get { return wgInstance; } }

        protected override bool OnInit(GameObject parent)
        {
            if (!CreateByRes("UI/widgets/ui_test/ui_test", parent))
            {
                return false;
            }
            NGUITools.SetActive(wgInstance, false);
            return true;
        }
        protected override void OnFinish() { }
        protected override bool OnRefresh() { return true; }
    }

    // Each window shown goes on top and hides the one below; hiding it pops it and shows the one
    // below again. Clearing hides the stack, and a window hidden after that reopens nothing.
    [Fact]
    public void LayerStackReturnsToThePreviousWindowAndClears()
    {
        // Hiding a window also hides the detail tips, whose labels look up texts.
        DataMngr.InitMngr(true, "Data");
        SUIMngr mngr = SUIMngr.GetInstance();
        TestWindow home = mngr.CreateWidget<TestWindow>();
        TestWindow bag = mngr.CreateWidget<TestWindow>();
        TestWindow shop = mngr.CreateWidget<TestWindow>();

        home.ShowSelf();
        bag.ShowSelf();
        Assert.Same(bag, mngr.PeekLayer());
        Assert.False(home.IsOpen());
        Assert.True(mngr.IsLayerValid(home));

        bag.HideSelf();
        Assert.Same(home, mngr.PeekLayer());
        Assert.True(home.IsOpen());
        Assert.False(bag.IsOpen());
        Assert.False(mngr.IsLayerValid(bag));

        shop.ShowSelf();
        mngr.ClearLayer();
        Assert.Null(mngr.PeekLayer());
        Assert.False(shop.IsOpen());
        shop.HideSelf();
        Assert.False(home.IsOpen());
    }

    // The widget's prefab is built under ui_root/ui_camera/ui_anchor/ui_main_panel and starts
    // hidden; DestroyMe has it finished on the next refresh.
    [Fact]
    public void CreatedWidgetOpensAndCloses()
    {
        SUIMngr mngr = SUIMngr.GetInstance();
        TestWidget widget = mngr.CreateWidget<TestWidget>();
        Transform panel = widget.instance.transform.parent;
        Assert.Equal("ui_main_panel", panel.name);
        Assert.Equal("ui_root", panel.parent.parent.parent.name);
        Assert.False(widget.IsOpen());

        widget.ShowSelf();
        Assert.True(widget.IsOpen());
        widget.HideSelf();
        Assert.False(widget.IsOpen());

        widget.DestroyMe();
        mngr.Refresh();
        Assert.Null(widget.instance);
    }
}
