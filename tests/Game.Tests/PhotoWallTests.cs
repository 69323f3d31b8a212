using System.Collections;
using System.Linq;
using System.Threading;
using PhotoStorage;
using Xunit;
using static GameHarness;

// The photo wall's storage calls (OSSPhotoLoader, in the forms PicGroup, PicAddView and PicView use) against the
// photo storage stand-in, whose address reaches the client through the game server stand-in's login answer.
[Collection("Game")]
public class PhotoWallTests
{
    private static StorageServer s_Storage;

    private static ulong EnterWithToken()
    {
        if (s_Storage == null)
        {
            s_Storage = new StorageServer(0);
            s_Storage.Start();
            // trust the stand-in's own self-signed certificate, for the names it holds
            System.Net.ServicePointManager.ServerCertificateValidationCallback = (sender, cert, chain, errors) =>
                errors == System.Net.Security.SslPolicyErrors.None || errors == System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors && cert.GetCertHashString() == s_Storage.Certificate.GetCertHashString();
        }
        Start();
        Server.Data.PictureServerHostUrl = "https://" + s_Storage.Address + "/";
        EnterWorld();
        Assert.Equal(Server.Data.PictureServerHostUrl, LoginLogic.loginLogic.PictureServerHostUrl);
        LoginLogic.loginLogic.GetOSSToken();
        Assert.True(RunUntil(() => { Thread.Sleep(1); return !StSToken.s_IsLoading; }));
        Assert.Equal(ErrorCode.Succeed, OSSPhotoLoader.stsToken.errorCode);
        Assert.Equal(s_Storage.Address, OSSPhotoLoader.stsToken.EndPoiont);
        // the world's head icon lists the face photos through the shared loader that PicGroup takes: let that answer come first
        ulong roleId = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId;
        System.Collections.Generic.Dictionary<string, OSSPhotoLoader> loaders = (System.Collections.Generic.Dictionary<string, OSSPhotoLoader>)typeof(OSSPhotoLoader).GetField("s_AllPhotoLoader", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
        Assert.True(RunUntil(() => { Thread.Sleep(1); return loaders.Where(l => l.Key.StartsWith(roleId + "_Face_")).All(l => l.Value.m_Progress != 10); }));
        return roleId;
    }

    private static OSSPhotoLoader Run(OSSPhotoLoader loader, IEnumerator steps)
    {
        for (int i = 0; i < 5000 && steps.MoveNext(); i++) Thread.Sleep(1);
        return loader;
    }

    private static string[] List(ulong roleId, EPhotoType type)
    {
        OSSPhotoLoader list = OSSPhotoLoader.GetPhotoList(roleId, type, LoginLogic.loginLogic.ServerZoneId);
        string[] names = Run(list, list.GetPhotoList()).m_PhotoListResult.pictureNameList.ToArray();
        list.RelaseLoader();
        return names;
    }

    private static string Upload(ulong roleId, string name, byte[] bytes, EPhotoType type, string source = "")
    {
        OSSPhotoLoader up = OSSPhotoLoader.UploadPhoto(name, LoginLogic.loginLogic.ServerZoneId);
        Assert.True(Run(up, up.UploadPhoto(bytes, type, roleId, source)).m_Sucessed);
        up.RelaseLoader();
        return name;
    }

    private static bool Delete(ulong roleId, string name, EPhotoType type)
    {
        OSSPhotoLoader rm = OSSPhotoLoader.RemovePhotoLoader(type, name, roleId, LoginLogic.loginLogic.ServerZoneId);
        bool done = Run(rm, rm.RemovePhoto()).m_Sucessed;
        rm.RelaseLoader();
        return done;
    }

    /// The wall as the user opens it: the world's head opens the board on one's own role, then the board's wall tab;
    /// the personal wall's group, its photos loaded.
    private static PicGroup OpenWall()
    {
        PersonalBoardControl board = CommonUI.Instance.PersonalBoard;
        board.OnCloseBtnClick();
        Window<RoleBriefInfoUI>().OnClickHead(null);
        Assert.True(RunUntil(() => board.PlayerAttrData != null));
        board.OnPhotoWallBtnClick();
        PicGroup group = Field<PicGroup[]>(Field<PhotoWallInfoView>(board, "m_PhotoWallInfoView"), "m_PicGroups").First(g => g.m_PhotoType == EPhotoType.PersonalPhotoWall);
        Assert.True(RunUntil(() => { Thread.Sleep(1); return Field<bool>(Field<UnityEngine.Coroutine>(group, "m_Coroutine"), "m_Done"); }, 3000));
        return group;
    }

    [Fact]
    public void UploadListSetAndCancelHeadShowBigPhotoAndDelete()
    {
        ulong roleId = EnterWithToken();
        EPhotoType wall = EPhotoType.PersonalPhotoWall;
        string first = Upload(roleId, "a1", new byte[] { 1, 2, 3 }, wall);
        string second = Upload(roleId, "a2", new byte[] { 4, 5 }, wall);
        Assert.Equal(new[] { first, second }, List(roleId, wall));

        // set the head photo as PicView.SetHeadPhoto does: copy to the face folder, then delete from the wall
        Upload(roleId, "h1", null, EPhotoType.Face, roleId + "/" + (int)wall + "/" + first);
        Assert.True(Delete(roleId, first, wall));
        Assert.Equal(new[] { "h1" }, List(roleId, EPhotoType.Face));
        Assert.Single(List(roleId, wall));

        // the big photo (PicView / ShowPhotoControl) downloads the head photo's bytes
        OSSPhotoLoader big = OSSPhotoLoader.DownLoadPhoto("h1", EPhotoType.Face, EPhotoSize.Big, roleId);
        Assert.Equal(new byte[] { 1, 2, 3 }, Run(big, big.DownloadPhoto()).m_Bytes);
        big.RelaseLoader();

        // cancel the head photo as PicView.RemoveHeadPhoto does: copy back to the wall, delete the face photo
        Upload(roleId, "b1", null, wall, roleId + "/" + (int)EPhotoType.Face + "/h1");
        Assert.True(Delete(roleId, "h1", EPhotoType.Face));
        Assert.Empty(List(roleId, EPhotoType.Face));
        Assert.True(Delete(roleId, second, wall));
        Assert.Equal(new[] { "b1" }, List(roleId, wall));
    }

    [Fact]
    public void AnUnknownTokenIsRefusedAndThePhotoStays()
    {
        ulong roleId = EnterWithToken();
        Upload(roleId, "k1", new byte[] { 9 }, EPhotoType.PersonalPhotoWall);
        string token = OSSPhotoLoader.stsToken.SecurityToken;
        OSSPhotoLoader.stsToken.SecurityToken = "expired";
        try { Assert.False(Delete(roleId, "k1", EPhotoType.PersonalPhotoWall)); }
        finally { OSSPhotoLoader.stsToken.SecurityToken = token; }
        Assert.Single(List(roleId, EPhotoType.PersonalPhotoWall));
    }

    [Fact]
    public void PhotoWallShowsTheHeadPhotoFirstAndAtMost18()
    {
        ulong roleId = EnterWithToken();
        Upload(roleId, "face", new byte[] { 7 }, EPhotoType.Face);
        for (int i = 0; i < 18; i++) Upload(roleId, "w" + i.ToString("00"), new byte[] { (byte)i }, EPhotoType.PersonalPhotoWall);
        PicGroup group = OpenWall();
        System.Collections.Generic.List<PhotoWallItem> items = Field<System.Collections.Generic.List<PhotoWallItem>>(group, "m_PhotoItemList");
        // the face and the wall lists load apart: the face comes first once both are in, whichever came first
        Assert.True(RunUntil(() => { Thread.Sleep(1); return items.Count == 18 && items[0].m_ObjectName == "face"; }, 3000));
        RunFrames(20);
        Assert.Equal(18, items.Count);
        Assert.Equal("face", items[0].m_ObjectName);
        Assert.Equal(EPhotoType.Face, items[0].m_PhotoType);
    }

    [Fact]
    public void BigPhotoSetsAndCancelsTheHeadPhoto()
    {
        ulong roleId = EnterWithToken();
        Upload(roleId, PhotoInfo.CreatePhotoName(new byte[] { 1 }, roleId, EPhotoType.PersonalPhotoWall), new byte[] { 1 }, EPhotoType.PersonalPhotoWall);
        PicGroup group = OpenWall();
        System.Collections.Generic.List<PhotoWallItem> items = Field<System.Collections.Generic.List<PhotoWallItem>>(group, "m_PhotoItemList");
        Assert.True(RunUntil(() => { Thread.Sleep(1); return items.Count == 1; }, 3000));
        items[0].OnShowBigImage();
        PicView pic = CommonUI.Instance.PersonalBoard.GetPicView();
        Assert.True(pic.gameObject.activeSelf);
        pic.OnClickSetPhotoHead();
        Assert.True(RunUntil(() => { Thread.Sleep(1); return items[0].m_PhotoType == EPhotoType.Face && List(roleId, EPhotoType.Face).Length == 1; }, 3000));
        Assert.Empty(List(roleId, EPhotoType.PersonalPhotoWall));
        pic.OnClickCancelPhotoHead();
        Assert.True(RunUntil(() => { Thread.Sleep(1); return items[0].m_PhotoType == EPhotoType.PersonalPhotoWall; }, 3000));
        RunFrames(5);
        Assert.Empty(List(roleId, EPhotoType.Face));
        Assert.Single(List(roleId, EPhotoType.PersonalPhotoWall));
    }

    /// The phone's photo picker (the platform stand-in) saves a new blank picture at each pick and answers; two photos are uploaded, then deleted from the big photo.
    [Fact]
    public void APhotoPickedOnThePhoneIsUploadedToTheWallAndDeleted()
    {
        ulong roleId = EnterWithToken();
        PicGroup group = OpenWall();
        PicAddView add = CommonUI.Instance.PersonalBoard.GetPicAddView();
        System.Collections.Generic.List<PhotoWallItem> items = Field<System.Collections.Generic.List<PhotoWallItem>>(group, "m_PhotoItemList");
        for (int count = 1; count <= 2; count++) // a second pick is a new picture, and shows beside the first
        {
            group.OnClickShowPicAddView();
            Assert.True(add.gameObject.activeSelf);
            add.OnBtnPhoto();
            Assert.True(RunUntil(() => { Thread.Sleep(1); return items.Count == count; }, 3000));
            Assert.False(add.gameObject.activeSelf);
        }
        Assert.Equal(items.Select(i => i.m_ObjectName).OrderBy(n => n), List(roleId, EPhotoType.PersonalPhotoWall).OrderBy(n => n));
        Assert.Equal(group, OpenWall()); // the board closed and the wall opened again: each photo shows once, in the personal wall's group
        Assert.True(RunUntil(() => { Thread.Sleep(1); return items.Count == 2; }, 3000));
        Assert.Equal(new[] { group }, UnityEngine.UnityHost.ActiveComponents<PicGroup>());
        Assert.True(Field<UnityEngine.UI.Image>(Field<PhotoWallTypeInfo[]>(Field<PhotoWallInfoView>(CommonUI.Instance.PersonalBoard, "m_PhotoWallInfoView"), "m_PhotoWallTypes")[0], "m_SelectedImg").gameObject.activeSelf);
        // the big photo turns to the other photo as one is deleted, and closes with the wall's last, as there is none left to turn to
        items[0].OnShowBigImage();
        PicView pic = CommonUI.Instance.PersonalBoard.GetPicView();
        for (int left = 1; left >= 0; left--)
        {
            pic.OnClickDelete();
            CommonUI.Instance.TipsBox.OnClickYes();
            Assert.Equal(left == 1, pic.gameObject.activeSelf);
        }
        Assert.True(RunUntil(() => { Thread.Sleep(1); return List(roleId, EPhotoType.PersonalPhotoWall).Length == 0; }, 3000));
    }

    /// The share SDK is the platform stand-in (sharing does nothing), so the test sends its success callback.
    [Fact]
    public void ShareFromTheBagEarnsItsRewardOnce()
    {
        EnterWorld();
        Window<MenuBarControl>().OnBagBtnClick();
        Assert.True(RunUntil(() => Window<CaptureScreenShotElem>() != null));
        CaptureScreenShotElem share = Window<CaptureScreenShotElem>();
        UnityEngine.GameObject redDot = Field<UnityEngine.GameObject>(share, "m_RewardIcon");
        Assert.True(RunUntil(() => redDot.activeSelf));
        share.OnClickCaptureToShareBtn();
        Assert.True(RunUntil(() => CommonUI.Instance.ShareControl.gameObject.activeSelf && CommonUI.Instance.ShareControl.m_SharePhotoCtrl.gameObject.activeSelf
            && Field<UnityEngine.UI.RawImage>(CommonUI.Instance.ShareControl.m_SharePhotoCtrl, "m_PhotoTexture").gameObject.activeSelf));
        CommonUI.Instance.ShareControl.m_SharePhotoCtrl.OnClickShareToWeChatBtn();
        GameMain.maingame.gameObject.SendMessage("OnShareSuc", "0");
        Assert.True(RunUntil(() => !CommonUI.Instance.ShareControl.gameObject.activeSelf && !redDot.activeSelf));
    }
}
