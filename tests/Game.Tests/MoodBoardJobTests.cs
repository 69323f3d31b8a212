/*
 * Walks one daily sign-in through the client windows and checks both client and server state.
 * Opening sign-in from the world UI and signing in brings up the mood board, and confirming a mood
 * sets it on the client and records today's sign-in on the server. A second mood request sent over
 * the raw client connection is refused with a tip, and the first mood stays.
 */
using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;
using Xunit;
using static GameHarness;

[Collection("Game")]
public class MoodBoardJobTests
{
    [Fact]
    public void SignInWithAMoodThenASecondMoodIsRefused()
    {
        string name = EnterWorld();
        GameServer.RoleData role = Server.Data.FindRoleByName(name);
        Window<WorldUIControl>().OnClickSignInBtn();
        // The sign-in window can appear before its data arrives, so the wait also needs the loaded
        // month to be this month.
        Assert.True(RunUntil(() => Window<SignInControl>() != null && SignInData.Instance.Month == DateTime.Today.Month));
        Window<SignInControl>().OnSignIn();
        MoodBoard board = Window<MoodBoard>();
        Assert.NotNull(board);
        List<MoodItem> items = Field<List<MoodItem>>(board, "m_MoodItems");
        // Index 2 is the third mood item, which is why mood id 3 is expected next.
        items[2].Toggle.isOn = true;
        board.OnClickConfirmBtn();
        Assert.True(RunUntil(() => SignInData.Instance.MoodId == 3));
        Assert.Contains(role.SignIns, t => t.Date == DateTime.Today);
        ClientNet.SendMessage(new SetSignInMoodReq { month = DateTime.Today.Month, moodId = 1 });
        Assert.True(RunUntil(() => Shows(Tip("SignIn_AlreadySetMood"))));
        Assert.Equal(3, SignInData.Instance.MoodId);
    }
}
