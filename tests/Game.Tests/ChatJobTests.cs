/*
 * These tests drive the chat windows against the harness's server. Each OtherPlayer is a second
 * connected client that sends PlayerChatReq and collects the PlayerChatNtf messages it receives.
 * OpenHalfChat opens the half chat on its Multiple tag, Say types into the input and sends through
 * the window, and ShowsIn looks for text under one component. The channel is picked by combo box
 * index: the tests use 1 for dance group, 2 for city and 4 for small loudspeaker. Refusals are
 * checked by tips and by the other client receiving nothing.
 */
using System.Linq;
using Protocols;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

[Collection("Game")]
public class ChatJobTests
{
    private static HalfChatControl OpenHalfChat()
    {
        CommonUI.Instance.MiniChatControl.OnShowHalfChat(null);
        HalfChatControl half = CommonUI.Instance.HalfChatControl;
        Assert.True(RunUntil(() => half.gameObject.activeInHierarchy));
        // The tag toggles are indexed by the EChatTag value.
        Toggle all = Field<System.Collections.Generic.List<Toggle>>(half, "m_ChatTagToggles")[(int)EChatTag.Multiple];
        // The toggle is set on and its handler is called as well, so the window switches to the
        // Multiple tag's list.
        all.isOn = true;
        half.OnClickTag(all);
        return half;
    }

    private static void Say(HalfChatControl half, string text)
    {
        // The text goes through the input field and OnSend, so the window's own checks on empty
        // and long text run.
        UnityHost.SetInputText(Field<InputField>(half, "m_SendText"), text);
        half.OnSend();
    }

    private static bool ShowsIn(Component root, string text)
    {
        // GetComponentsInChildren without includeInactive skips inactive objects, so hidden rows
        // never count as shown.
        return System.Array.Exists(root.GetComponentsInChildren<Text>(), t => t.text != null && t.text.Contains(text));
    }

    [Fact]
    public void MiniChatStripShowsTheWorldAndTheLoudSpeaker()
    {
        EnterWorld();
        MiniChatControl mini = CommonUI.Instance.MiniChatControl;
        Assert.True(RunUntil(() => mini.gameObject.activeInHierarchy));
        using (OtherPlayer other = new OtherPlayer())
        {
            // Having item 5006 lets this player post on the small loudspeaker channel.
            other.Role.Items.Add(new GridItem { ItemId = 5006, Count = 1 });
            // A 60-character line checks how long city lines are shown. Only a run of ten z is
            // searched for, because the line may be split across pieces.
            other.Send(new PlayerChatReq { channel = EChatChannel.City, message = "strip " + new string('z', 60) });
            other.Send(new PlayerChatReq { channel = EChatChannel.City, message = "strip hello" });
            other.Send(new PlayerChatReq { channel = EChatChannel.SmallLoudSpeaker, message = "strip loud" });
            // The strip shows the sender's name and a full-width colon before each line.
            Assert.True(RunUntil(() => ShowsIn(mini, other.Role.Name + "：strip hello")));
            Assert.True(RunUntil(() => UnityHost.ActiveComponents<HornMiniChatElem>().Exists(h => ShowsIn(h, "strip loud"))));
            mini.OnShowHalfChat_Horn(null);
            HalfChatControl half = CommonUI.Instance.HalfChatControl;
            // Opening from the horn strip shows only loudspeaker lines, so the city line is
            // absent.
            Assert.True(RunUntil(() => half.gameObject.activeInHierarchy && ShowsIn(half, "strip loud")));
            Assert.False(ShowsIn(half, "strip hello"));
            System.Collections.Generic.List<Toggle> tabs = Field<System.Collections.Generic.List<Toggle>>(half, "m_ChatTagToggles");
            // Opening from the horn selects the loudspeaker tab alone.
            Assert.Equal(new[] { tabs[(int)EChatTag.loudSpeaker] }, tabs.FindAll(t => t.isOn));
            UnityHost.Click(tabs[(int)EChatTag.City].gameObject);
            Assert.True(RunUntil(() => ShowsIn(half, "strip hello") && ShowsIn(half, "zzzzzzzzzz")));
            // On the city tab the channel combo box offers five active choices.
            Assert.Equal(5, Field<CustomComboBox>(half, "m_ComboBox").m_SelectBtns.Count(b => b.gameObject.activeSelf));
            UnityHost.Click(tabs[(int)EChatTag.System].gameObject);
            // The System tab shows none of the players' lines.
            Assert.True(RunUntil(() => !ShowsIn(half, "strip hello")));
            Assert.False(ShowsIn(half, "strip loud"));
            UnityHost.Click(tabs[(int)EChatTag.loudSpeaker].gameObject);
            Assert.True(RunUntil(() => ShowsIn(half, "strip loud")));
            Assert.False(ShowsIn(half, "zzzzzzzzzz")); // the row that held the long city line shows none of its pieces
        }
    }

    [Fact]
    public void GuildChatShowsOnlyTheGroupsMessages()
    {
        GameServer.DanceGroupData group = DanceGroupTests.CreateAndOpen(DanceGroupTests.UniqueName("Chat"));
        using (OtherPlayer member = DanceGroupTests.Member(group))
        {
            Window<MyGuildControl>().OnActivityBtnClick();
            Assert.True(RunUntil(() => Window<MyGuildActivityView>() != null));
            Window<MyGuildActivityView>().OnShowEnvelopeView();
            GuildChatControl chat = null;
            // The chat window is captured inside the wait, so the asserts use the instance that
            // was found.
            Assert.True(RunUntil(() => (chat = Window<GuildChatControl>()) != null));
            member.Send(new PlayerChatReq { channel = EChatChannel.City, message = "city only" });
            member.Send(new PlayerChatReq { channel = EChatChannel.DanceGroup, message = "crew only" });
            Assert.True(RunUntil(() => ShowsIn(chat, "crew only")));
            Assert.False(ShowsIn(chat, "city only"));
        }
    }

    [Fact]
    public void DanceMiniChatInAMatchShowsTheCurrentChannelAndExpands()
    {
        DanceLobbyControl lobby = RoomJobTests.EnterLobby();
        RoomJobTests.CreateRoom(lobby, "Chat");
        using (OtherPlayer other = new OtherPlayer())
        {
            Assert.True(RunUntil(() => Window<WaitRoomControl>() != null));
            // The state button starts the match, and the dance screen brings up its mini chat.
            Field<StateBtnManager>(Window<WaitRoomControl>(), "m_StateBtnManger").OnStateButton();
            DanceMiniChatControl chat = null;
            Assert.True(RunUntil(() => (chat = Window<DanceMiniChatControl>()) != null));
            other.Send(new PlayerChatReq { channel = EChatChannel.City, message = "not here" });
            other.Send(new PlayerChatReq { channel = EChatChannel.Current, message = "gg" });
            // The dance mini chat shows the Current channel only, so the city line sent first does
            // not appear.
            Assert.True(RunUntil(() => ShowsIn(chat, "：gg")));
            Assert.False(ShowsIn(chat, "not here"));
            RectTransform bg = Field<RectTransform>(chat, "m_Bg");
            float height = bg.sizeDelta.y;
            // Expanding resizes the background, and the test compares its height before and after.
            chat.OnExpend();
            Assert.NotEqual(height, bg.sizeDelta.y);
        }
        Assert.True(RunUntil(() => Window<SummarizeWnd>() != null, 3600)); // the song lasts 60 s (1800 frames), and the start waits on the server
    }

    [Fact]
    public void CityChatGoesBothWays()
    {
        EnterWorld();
        using (OtherPlayer other = new OtherPlayer())
        {
            HalfChatControl half = OpenHalfChat();
            // Combo box choice 2 is the city channel, as the notification below confirms.
            Assert.True(UnityHost.Click(Field<CustomComboBox>(half, "m_ComboBox").m_SelectBtns[2].gameObject));
            Say(half, "hello all");
            // The other client waits for the broadcast of the line just sent.
            PlayerChatNtf ntf = other.WaitFor<PlayerChatNtf>();
            Assert.Equal("hello all", ntf.req.message);
            Assert.Equal(EChatChannel.City, ntf.req.channel);
            other.Send(new PlayerChatReq { channel = EChatChannel.City, message = "hi back" });
            Assert.True(RunUntil(() => Shows("hi back")));
            // a line that comes back while the tab refills shows once, after the others
            Say(half, "once more");
            Toggle city = Field<System.Collections.Generic.List<Toggle>>(half, "m_ChatTagToggles")[(int)EChatTag.City];
            city.isOn = true;
            // Selecting the City tag refills its list while "once more" may still be on its way
            // back.
            half.OnClickTag(city);
            Assert.True(RunUntil(() => ShowsIn(half, "once more")));
            RunFrames(30);
            // Each active child of the layout container is one row, and its pieces of text are
            // joined to compare whole lines.
            Transform rows = Field<RectTransform>(Field<HalfChatLayout>(half, "m_HalfChatLayout"), "m_Container");
            string[] lines = Enumerable.Range(0, rows.childCount).Select(i => rows.GetChild(i)).Where(r => r.gameObject.activeSelf)
                .Select(r => string.Concat(r.GetComponentsInChildren<Text>().Select(t => t.text))).ToArray();
            // The line appears in exactly one row, and that row is the last.
            Assert.Single(lines, l => l.Contains("once more"));
            Assert.Contains("once more", lines.Last());
        }
    }

    [Fact]
    public void EmptyOrTooLongIsRefusedByTheWindow()
    {
        EnterWorld();
        using (OtherPlayer other = new OtherPlayer())
        {
            HalfChatControl half = OpenHalfChat();
            Say(half, string.Empty);
            // An empty line is refused by the window with a prompt and is never sent.
            Assert.True(RunUntil(() => Shows("Please input chat contents")));
            // 101 characters is over the limit, so 100 is the most a line may hold.
            Say(half, new string('a', 101));
            Assert.True(RunUntil(() => Shows("Chat content too long")));
            RunFrames(20);
            // Twenty frames give any wrongly sent line time to arrive. The other client must have
            // received nothing.
            Assert.Null(other.Take<PlayerChatNtf>());
        }
    }

    [Fact]
    public void DanceGroupChannelNeedsAGroupAndReachesOnlyItsMembers()
    {
        EnterWorld();
        using (OtherPlayer member = new OtherPlayer())
        using (OtherPlayer outsider = new OtherPlayer())
        {
            HalfChatControl half = OpenHalfChat();
            // Choice 1 is the dance group channel.
            Field<CustomComboBox>(half, "m_ComboBox").OnClickSelectBtn(1);
            Say(half, "group hello");
            // Without a dance group the send is refused with the Chat_NoDanceGroup tip.
            Assert.True(RunUntil(() => Shows(Tip("Chat_NoDanceGroup"))));
            GameServer.RoleData me = Server.Data.Roles[GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId];
            // Both server roles get group 7 so the server can route the message to the member.
            me.DanceGroupId = member.Role.DanceGroupId = 7;
            // The client's copy is set too, because the window checks group membership on the
            // client side.
            GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId = 7;
            Say(half, "group hello");
            PlayerChatNtf ntf = member.WaitFor<PlayerChatNtf>();
            Assert.Equal(EChatChannel.DanceGroup, ntf.req.channel);
            Assert.Equal("group hello", ntf.req.message);
            // A connected player outside the group receives nothing.
            Assert.Null(outsider.Take<PlayerChatNtf>());
        }
    }

    [Fact]
    public void PrivateChatGoesToTheTargetAndShowsInTheFriendWindow()
    {
        EnterWorld();
        ulong myId = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId;
        using (OtherPlayer other = new OtherPlayer())
        {
            other.Send(new PlayerChatReq { channel = EChatChannel.Private, targetID = myId, message = "psst" });
            // A private line from someone who is not a friend counts as one unread stranger
            // message.
            Assert.True(RunUntil(() => FriendLogic.Instance.GetUnReadNum(ERelationType.Stranger) == 1));
            CommonUI.Instance.MenuBar.OnFriendBtnClick();
            Assert.True(RunUntil(() => Window<FriendControl>() != null));
            FriendControl friends = Window<FriendControl>();
            // Refreshing the friend window with the sender's info opens the private chat with
            // them.
            friends.RefreshUI(new FriendInfo { id = other.Role.RoleId, name = other.Role.Name });
            PrivateChatControl chat = Window<PrivateChatControl>();
            Assert.NotNull(chat);
            UnityHost.SetInputText(Field<InputField>(chat, "m_SendText"), "hello you");
            chat.OnSend();
            // The filter keeps only notifications from this client, skipping any other chat the
            // other player might get.
            PlayerChatNtf ntf = other.WaitFor<PlayerChatNtf>(n => n.info.id == myId);
            Assert.Equal(EChatChannel.Private, ntf.req.channel);
            Assert.Equal("hello you", ntf.req.message);
            Assert.True(RunUntil(() => Shows("hello you")));
        }
    }

    [Fact]
    public void BlackListedSenderIsFilteredButLoudSpeakersPass()
    {
        EnterWorld();
        using (OtherPlayer other = new OtherPlayer())
        {
            ClientNet.SendMessage(new AddBlackReq { targetPlayerId = other.Role.RoleId });
            Assert.True(RunUntil(() => FriendLogic.Instance.GetRelationById(other.Role.RoleId) == ERelationType.Black));
            // The city count is taken before the blacklisted player sends, so the later compare
            // shows nothing was added.
            int city = ChatLogic.Instance.GetChatTagData(EChatTag.City).Count;
            other.Role.Items.Add(new GridItem { ItemId = 5006, Count = 1 });
            other.Send(new PlayerChatReq { channel = EChatChannel.City, message = "spam" });
            other.Send(new PlayerChatReq { channel = EChatChannel.SmallLoudSpeaker, message = "loud" });
            // The loudspeaker line is sent after the city line and is waited for, which gives the
            // city line time to arrive and be dropped.
            Assert.True(RunUntil(() => ChatLogic.Instance.GetChatTagData(EChatTag.loudSpeaker).Exists(c => c.Message == "loud")));
            Assert.Equal(city, ChatLogic.Instance.GetChatTagData(EChatTag.City).Count);
        }
    }

    [Fact]
    public void LoudSpeakerNeedsTheItemAndSpendsOne()
    {
        EnterWorld();
        // The balance read next is taken after the compensation is claimed, so the later compare
        // sees only the purchase.
        ClaimCompensation();
        long g = GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyG;
        using (OtherPlayer other = new OtherPlayer())
        {
            HalfChatControl half = OpenHalfChat();
            // Choice 4 is the small loudspeaker channel.
            Field<CustomComboBox>(half, "m_ComboBox").OnClickSelectBtn(4);
            Say(half, "loud hello");
            // Without item 5006 the window refuses with the need-to-buy tip naming Small
            // Loudspeaker, and sends nothing.
            Assert.True(RunUntil(() => Shows(Tip("Item_NeedBuyItem", "Small Loudspeaker"))));
            RunFrames(20);
            Assert.Null(other.Take<PlayerChatNtf>(n => n.req.channel == EChatChannel.SmallLoudSpeaker));
            // Accepting the tip opens the shopping cart for the item.
            CommonUI.Instance.TipsBox.OnClickYes();
            Assert.True(RunUntil(() => Window<ShoppingCartControl>() != null));
            Window<ShoppingCartControl>().OnPay();
            Assert.True(RunUntil(() => ItemBagLogic.Instance.GetItemCount(5006) == 1));
            // The purchase is paid in G coins.
            Assert.True(GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyG < g);
            Say(half, "loud hello");
            PlayerChatNtf ntf = other.WaitFor<PlayerChatNtf>();
            Assert.Equal(EChatChannel.SmallLoudSpeaker, ntf.req.channel);
            // A successful loudspeaker line uses up the one item bought.
            Assert.True(RunUntil(() => ItemBagLogic.Instance.GetItemCount(5006) == 0));
        }
    }

    [Fact]
    public void SystemMessageReachesTheAnnounceTips()
    {
        EnterWorld();
        // The server console's announce command sends a system message to every client.
        new GameServer.OperatorConsole(Server).Run("announce server restarts soon");
        Assert.True(RunUntil(() => ChatLogic.Instance.GetChatTagData(EChatTag.System).Exists(c => c.Message == "server restarts soon")));
        // Besides the System tag, the message also shows on screen as an announce tip.
        Assert.True(RunUntil(() => Shows("server restarts soon")));
    }

    [Fact]
    public void EmotionsAndPhrasesGoIntoTheInput()
    {
        EnterWorld();
        HalfChatControl half = OpenHalfChat();
        InputField input = Field<InputField>(half, "m_SendText");
        UnityHost.SetInputText(input, string.Empty);
        half.OnShowPopupPanel();
        EmotionPopupControl popup = CommonUI.Instance.EmotionPopupControl;
        Assert.True(RunUntil(() => popup.gameObject.activeInHierarchy));
        RunFrames(2);
        System.Collections.Generic.List<Toggle> tabs = Field<System.Collections.Generic.List<Toggle>>(popup, "m_TabToggles");
        // The tabs are clicked in reverse order, and each click must leave only that tab on.
        foreach (Toggle tab in new[] { tabs[2], tabs[1], tabs[0] })
        {
            Assert.True(UnityHost.Click(tab.gameObject));
            RunFrames(3);
            Assert.Equal(new[] { tab }, tabs.Where(t => t.isOn));
        }
        // includeInactive is true because the needed controls may sit under tabs that are not
        // shown. Only controls bound to static data are picked.
        EmotionControl emotion = System.Array.Find(popup.GetComponentsInChildren<EmotionControl>(true), e => Field<StaticData.ChatEmotionStaticData>(e, "m_EmotionSD") != null);
        NormalChatControl phrase = System.Array.Find(popup.GetComponentsInChildren<NormalChatControl>(true), e => Field<StaticData.NormalChatStaticData>(e, "m_NormalChatSD") != null);
        emotion.OnClickEmotion();
        phrase.OnClickNormalChat();
        // The emotion text is appended first and the phrase after it, into the input that was
        // cleared at the start.
        Assert.Equal(Field<StaticData.ChatEmotionStaticData>(emotion, "m_EmotionSD").Text + Field<StaticData.NormalChatStaticData>(phrase, "m_NormalChatSD").Text, input.text);
    }

    /// The voice SDK is the platform stand-in (record and play do nothing), so the test plays its part: the
    /// callbacks it sends to ChatCallbackManager by name.
    [Fact]
    public void VoiceMessageIsSentFromTheRecorderAndPlayedBack()
    {
        // The voice SDK does nothing on record or play, so the test sends its callbacks itself by
        // name to the main game object.
        EnterWorld();
        using (OtherPlayer other = new OtherPlayer())
        {
            HalfChatControl half = OpenHalfChat();
            Field<CustomComboBox>(half, "m_ComboBox").OnClickSelectBtn(2);
            CommonRecord record = CommonUI.Instance.CommonRecord;
            // Pressing the record control shows the recording tip, and releasing it waits for the
            // capture callback.
            record.OnPointerDown(null);
            Assert.True(Field<RectTransform>(record, "m_RecordingTip").gameObject.activeSelf);
            record.OnPointerUp(null);
            // The capture callback carries the url, the length as a string and the recognised
            // text. Its arrival is what sends the voice line.
            GameMain.maingame.gameObject.SendMessage("OnCaptureUrl", "{\"url\":\"voice/1\",\"seconds\":\"5\",\"text\":\"hello voice\"}");
            PlayerChatNtf ntf = other.WaitFor<PlayerChatNtf>();
            Assert.True(ntf.req.isVoice);
            Assert.Equal("voice/1", ntf.req.voiceUrl);
            // The string "5" arrives as voiceSeconds 5.
            Assert.Equal(5, ntf.req.voiceSeconds);
            Assert.Equal(EChatChannel.City, ntf.req.channel);
            VoiceItem voice = null;
            Assert.True(RunUntil(() => (voice = UnityHost.ActiveComponents<VoiceItem>().Find(v => v.VoiceUrl == "voice/1")) != null));
            // Playing sets the item as playing and records its url as the one being played.
            voice.OnClick(null);
            Assert.True(voice.IsPlaying);
            Assert.Equal("voice/1", ChatLogic.Instance.CurPlayingVoiceUrl);
            // The end-of-play callback clears both the item's playing state and the current url.
            GameMain.maingame.gameObject.SendMessage("OnPlayVoiceEnd", "voice/1");
            Assert.False(voice.IsPlaying);
            Assert.Null(ChatLogic.Instance.CurPlayingVoiceUrl);
        }
    }
}
