/*
 * Drives the running game through GameHarness to check two pieces of the framework: how UIManager
 * shows and hides the game's own windows, and how EventManager routes events. The first test
 * checks that hiding a window keeps its instance for the next show. The second test checks that a
 * listener added on one channel hears broadcasts made on other channels under the same event name.
 */
using Xunit;
using static GameHarness;

/// The rules of UIManager (show, hide, the window list) through the game's own windows, and of the event table.
[Collection("Game")]
public class FrameworkTests
{
    [Fact]
    public void ShowingAWindowHidesTheNamedOnesAndKeepsItForTheNextShow()
    {
        Start();
        UIManager ui = UIManager.uimanager;
        Assert.True(ui.IsUIShowing(EWndID.UI_SelectServer));

        // The third argument names the window to hide on show; here it is the select-server window
        // that Start leaves open.
        UIManager.ShowUISync(EWndID.UI_Login, null, EWndID.UI_SelectServer);
        LoginControl login = Window<LoginControl>();
        Assert.NotNull(login);
        Assert.True(ui.IsUIShowing(EWndID.UI_Login));
        Assert.False(ui.IsUIShowing(EWndID.UI_SelectServer));
        Assert.Null(Window<SelectServerControl>());
        // The window shown most recently is the last entry of ShowUIIDs.
        Assert.Equal(EWndID.UI_Login, ui.ShowUIIDs[ui.ShowUIIDs.Count - 1]);

        UIManager.HideUI(EWndID.UI_Login);
        Assert.False(ui.IsUIShowing(EWndID.UI_Login));
        Assert.Null(Window<LoginControl>());

        UIManager.ShowUISync(EWndID.UI_Login);
        // Same, not only NotNull: showing again must bring back the hidden instance rather than
        // build a new one.
        Assert.Same(login, Window<LoginControl>());
        Assert.Same(login, ui.GetUIWnd(EWndID.UI_Login));
    }

    [Fact]
    public void AnEventSentOnOneChannelReachesAListenerOnAnother()
    {
        int got = 0;
        Callback<int> listener = value => got = value;
        EventManager.AddL2UEventListener("Test_CrossChannel", listener);
        EventManager.BroadcastU2UEvent("Test_CrossChannel", 3);
        Assert.Equal(3, got);
        // A raw Messenger<int> broadcast under the same name reaches the L2U listener too.
        Messenger<int>.Broadcast("Test_CrossChannel", 4);
        Assert.Equal(4, got);
        EventManager.RemoveL2UEventListener("Test_CrossChannel", listener);
        // After removal no channel reaches the listener, so got keeps the 4 from the previous
        // broadcast.
        EventManager.BroadcastP2UEvent("Test_CrossChannel", 5);
        Assert.Equal(4, got);
    }
}
