using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using BitMiracle.LibJpeg;

namespace UnityEngine
{
    // Unity's bridge to the phone's Java side, whose platform is not here: a call does nothing and returns nothing
    // (nothing signed in, nothing paid), but two. The activity's picture picker (captureTexture) saves a blank
    // placeholder picture of each size asked (a JPEG of one grey shade, the next at each pick, so that two picks are
    // not the same picture) where the game said, then answers the callback the game registered under
    // OnCaptureTextureResult with PT_ThirdNoticer. A switch of account (SDKManager's SendUnityMessage with
    // PEventMessage.SwitchAccount) signs out and answers through the game's logout callback, OnMessageLogout of the
    // GameMain object. Both reach the game by name, as the SDK's messages do.
    public class AndroidJavaObject : IDisposable
    {
        private static int s_Shade = Environment.TickCount;
        private readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "captureTexture")
            {
                JsonElement request = JsonDocument.Parse((string)args[0]).RootElement;
                byte shade = (byte)++s_Shade;
                foreach (JsonElement photo in request.GetProperty("photolist").EnumerateArray())
                {
                    int width = (int)photo.GetProperty("widthPixel").GetDouble();
                    SampleRow[] rows = Enumerable.Range(0, (int)photo.GetProperty("heightPixel").GetDouble()).Select(row => new SampleRow(Enumerable.Repeat(shade, width).ToArray(), width, 8, 1)).ToArray();
                    using (FileStream file = File.Create(request.GetProperty("savePath").GetString() + photo.GetProperty("photoName").GetString() + ".jpg"))
                    {
                        new JpegImage(rows, Colorspace.Grayscale).WriteJpeg(file);
                    }
                }
                Type.GetType("PT_ThirdNoticer, Game").GetMethod("Notify").Invoke(null, new object[] { "OnCaptureTextureResult", string.Empty });
            }
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args) => default(ReturnType);

        public void CallStatic(string methodName, params object[] args)
        {
            if (m_ClassName == "com.ixlefen.common.inface.SDKManager" && methodName == "SendUnityMessage"
                && Enum.GetName(Type.GetType("PEventMessage, Game"), args[0]) == "SwitchAccount")
            {
                GameObject.Find("GameMain").SendMessage("OnMessageLogout", string.Empty);
            }
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => default(ReturnType);
        public FieldType Get<FieldType>(string fieldName) => default(FieldType);
        public void Set<FieldType>(string fieldName, FieldType val) { }
        public FieldType GetStatic<FieldType>(string fieldName) => typeof(FieldType) == typeof(AndroidJavaObject) ? (FieldType)(object)new AndroidJavaObject(fieldName) : default(FieldType);
        public void SetStatic<FieldType>(string fieldName, FieldType val) { }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
