/*
 * Static helpers shared by the launcher UI. They turn image bytes into sprites, build a sorted and
 * hashed request signature, compute Unix time stamps, query device and phone state, clip strings
 * by length or width, compare items for list sorting, detect the helmet generation and convert
 * quaternions to angles. Most methods are independent: the text-width measurers feed
 * GetLimitWidthClippedStr, and the private GetString is reached through GetLimitLengthString.
 * Several methods check reference inputs for null, log a warning through VRLog and return a
 * neutral value instead of throwing.
 */
using HVRCORE;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Utils class
/// </summary>
public class Utils
{
    /// <summary>
    /// 标签
    /// </summary>
    private const string TAG = "Utils";
    /// <summary>
    /// Compared in CanOpenType with the lowercased degree type from ConnectAndroid.
    /// </summary>
    private const string SIX_DEGREE_TYPE = "6dof";
    /// <summary>
    /// 转换方式
    /// </summary>
    /// <param name="width">width</param>
    /// <param name="height">height</param>
    /// <param name="stream">stream</param>
    /// <returns>精灵</returns>
    public static Sprite ByteToSprite(int width, int height, byte[] stream)
    {
        // ByteToTexture returns a Texture, which is cast back to Texture2D because Sprite.Create
        // needs one.
        Texture2D texture = (Texture2D)ByteToTexture(width, height, stream);
        // The rect uses the texture size after LoadImage, not the width and height passed in; the
        // pivot is the centre and 100 pixels make one unit.
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100);
    }

    /// <summary>
    /// ByteToTexture
    /// </summary>
    /// <param name="width">width</param>
    /// <param name="height">height</param>
    /// <param name="stream">stream</param>
    /// <returns>Texture</returns>
    private static Texture ByteToTexture(int width, int height, byte[] stream)
    {
        Texture2D texture = new Texture2D(width, height);
        // LoadImage decodes PNG or JPG bytes and resizes the texture to the image, so a successful
        // decode replaces the passed width and height.
        texture.LoadImage(stream);
        return texture;
    }

    /// <summary>
    /// 获得优酷签名
    /// </summary>
    /// <param name="formValues">formValues</param>
    /// <returns>MD5码</returns>
    public static string GetYoukuSig(List<string> formValues)
    {
        // A null list gives an empty signature and a warning.
        if(formValues == null)
        {
            VRLog.w(TAG,"GetYoukuSig param failed");
            return string.Empty;
        }
        // Sorting ordinally makes the result independent of list order and culture: ["b","a"] and
        // ["a","b"] both hash "ab".
        string[] valueSet = formValues.ToArray();
        // 排序
        Array.Sort(valueSet, string.CompareOrdinal);

        string strBuffer = string.Empty;

        // 拼接字符串
        for (int i = 0; i < valueSet.Length; i++)
        {
            // Values are joined one after another with no separator.
            strBuffer += valueSet[i];
        }

        // 加密
        MD5 md5Service = MD5.Create();
        //将字符串转换成数组
        byte[] bytes = md5Service.ComputeHash(Encoding.UTF8.GetBytes(strBuffer));

        // 转换为16进制
        string hashCode = string.Empty;
        for (int i = 0; i < bytes.Length; i++)
        {
            // "x2" writes two lowercase hex digits per byte, so the 16-byte MD5 hash becomes a
            // 32-character string.
            hashCode += bytes[i].ToString("x2");
        }
        return hashCode;
    }

    /// <summary>
    /// 转换时间格式,转换为秒
    /// </summary>
    /// <param name="time">时间</param>
    /// <returns>时间戳</returns>
    public static int ConvertDateTimeInt(DateTime time)
    {
        // The epoch, taken as UTC, is shifted into local time, so subtracting it from a local time
        // gives seconds since the Unix epoch; the result is cast to int.
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        return (int)(time - startTime).TotalSeconds;
    }

    /// <summary>
    /// 转换时间格式,转换为毫秒
    /// </summary>
    /// <param name="time">时间</param>
    /// <returns>时间戳</returns>
    public static string ConvertDateTimeIntMilliSecondsString(DateTime time)
    {
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // Uses the same local-time epoch as ConvertDateTimeInt, but counts milliseconds in a long
        // and returns them as a decimal string.
        return ((long)(time - startTime).TotalMilliseconds).ToString();
    }

    /// <summary>
    /// 获取设备唯一标识
    /// </summary>
    /// <returns>id</returns>
    public static string GetDeviceGuid()
    {
        string guid = string.Empty;

        // 获取所有网卡
        NetworkInterface[] info = NetworkInterface.GetAllNetworkInterfaces();

        foreach (NetworkInterface item in info)
        {
            // PhysicalAddress.ToString gives the hex digits with no separators, and an interface
            // with no address gives an empty string, so the loop moves on.
            guid = item.GetPhysicalAddress().ToString();
            if (!guid.Equals(string.Empty))
            {
                return guid;
            }
        }

        // Empty when no interface has a hardware address.
        return guid;
    }

    /// <summary>
    /// 判断是否打电话
    /// </summary>
    /// <returns>状态</returns>
    public static bool IsPhoneRinging()
    {
        String jsonOfPhoneState = ConnectAndroid.GetPhoneStateListInJsonFormat();
        if (jsonOfPhoneState == null)
        {
            VRLog.w(TAG, "IsPhoneRinging jsonOfPhoneState null");
            return false;
        }
        
        PhoneState phoneList = JsonUtility.FromJson<PhoneState>(jsonOfPhoneState);

        if (phoneList == null)
        {
            VRLog.w(TAG, "IsPhoneRinging phoneList null");
            return false;
        }

        // Any state other than CALL_STATE_IDLE counts as ringing.
        return phoneList.state != TelephonyManager.CALL_STATE_IDLE;
    }

    /// <summary>
    /// 供defaulthomeCardController使用
    /// </summary>
    /// <param name="text">文字</param>
    /// <param name="length">最大长度</param>
    /// <param name="txtReplacement">如果超过最大长度调用此方法替换</param>
    /// <returns>截断后字符串</returns>
    private static string GetString(string text, int length, string txtReplacement)
    {
        if(text == null || txtReplacement == null)
        {
            VRLog.w(TAG, "GetString param failed");
            return string.Empty;
        }
        int currentLength = 0;
        StringBuilder builder = new StringBuilder();
        char[] charsOfText = text.ToCharArray();
        for (int i = 0; i != charsOfText.Length; i++)
        {
            // The budget is checked before each character, so the replacement is appended only
            // when characters remain; text that ends exactly at the budget comes back whole.
            if (currentLength >= length)
            {
                builder.Append(txtReplacement);
                break;
            }

            // Characters below 255 cost 1 and others cost 2, so a wide character can push the
            // count one past the budget: budget 3 with "ab中d" gives "ab中" (count 4) plus the
            // replacement.
            if (charsOfText[i] < 255)
            {
                currentLength = currentLength + 1;
            }
            else
            {
                currentLength = currentLength + 2;
            }

            builder.Append(charsOfText[i]);
        }
        return builder.ToString();
    }

    /// <summary>
    /// 供defaulthomeCardController使用
    /// </summary>
    /// <param name="originalStr">文字</param>
    /// <param name="lengthLimit">最大长度</param>
    /// <param name="tail">如果超过最大长度调用此方法替换</param>
    /// <returns>截断后字符串</returns>
    public static string GetLimitLengthString(string originalStr, int lengthLimit, string tail)
    {
        if(originalStr == null || tail == null)
        {
            VRLog.w(TAG, "GetLimitLengthString param failed");
            return string.Empty;
        }
        // The check uses the byte length under Encoding.Default, while GetString counts its own
        // 1-or-2 widths.
        int length = System.Text.Encoding.Default.GetBytes(originalStr).Length;
        // Reaching the limit exactly already clips: "abcde" with limit 5 calls GetString with
        // budget 4 and returns "abcd" plus tail.
        return length >= lengthLimit ? GetString(originalStr, lengthLimit - 1, tail) : originalStr;
    }

    /// <summary>
    /// 视频库按播放时间排序
    /// </summary>
    /// <param name="libItemX">视频库比较对象</param>
    /// <param name="libItemY">视频库比较对象</param>
    /// <returns>时间差</returns>
    public static int CompareTime(LibItem libItemX, LibItem libItemY)
    {
        if(libItemX == null || libItemY == null)
        {
            VRLog.w(TAG, "CompareTime param failed");
            return 0;
        }
        // long.Parse throws on a null or non-numeric lastOpenedTime, and nothing here catches it.
        long timeX = long.Parse(libItemX.lastOpenedTime);
        long timeY = long.Parse(libItemY.lastOpenedTime);
        // Y is compared with X, so List.Sort with this callback puts the most recently opened
        // items first; a null item compares as equal to anything.
        return timeY.CompareTo(timeX);
    }

    /// <summary>
    /// 应用中心按照安装时间排序比较函数
    /// </summary>
    /// <param name="cardDataX">比较的格子数据</param>
    /// <param name="cardDataY">比较的格子数据</param>
    /// <returns>时间差</returns>
    public static int CompareInstallTime(CardData cardDataX, CardData cardDataY)
    {
        if(cardDataX == null || cardDataY == null)
        {
            VRLog.w(TAG, "CompareInstallTime param failed");
            return 0;
        }
        long timeX = long.Parse(cardDataX.installedTime);
        long timeY = long.Parse(cardDataY.installedTime);
        // Same order as CompareTime: the latest install time sorts first.
        return timeY.CompareTo(timeX);
    }

    /// <summary>
    /// 应用中心按照首字母排序回调
    /// </summary>
    /// <param name="cardDataX">排序的格子数据</param>
    /// <param name="cardDataY">排序的格子数据</param>
    /// <returns>字符串</returns>
    public static int CompareName(CardData cardDataX, CardData cardDataY)
    {
        if(cardDataX == null || cardDataY == null)
        {
            VRLog.w(TAG, "CompareName param failed");
            return 0;
        }
        string nameX = ConnectAndroid.GetPinYin(cardDataX.appName);
        string nameY = ConnectAndroid.GetPinYin(cardDataY.appName);
        // Also compares Y with X, so names sort in descending order of their pinyin, using
        // culture-sensitive string.CompareTo.
        return nameY.CompareTo(nameX);
    }

    /// <summary>
    /// 设置侧边栏选项得选中非选中颜色
    /// </summary>
    /// <param name="isFocus">聚焦状态</param>
    /// <param name="settingsItemImage">格子选中非选中</param>
    /// <param name="itemBackgroundImage">格子得背景</param>
    public static void SetSettingsItemsColor(bool isFocus, Image settingsItemImage, Image itemBackgroundImage)
    {
        if(settingsItemImage == null || itemBackgroundImage == null)
        {
            VRLog.w(TAG, "SetSettingsItemsColor param failed");
            return;
        }
        settingsItemImage.color = isFocus ? Define.SETTINGS_UI_ON_COLOR : Define.SETTINGS_UI_STATUS_BAR_ON_COLOR;
        itemBackgroundImage.color = isFocus ? Define.SETTINGS_UI_BG_FOCUS_COLOR : Define.SETTINGS_UI_BG_NOT_FOCUS_COLOR;
    }

    /// <summary>
    /// 检查当前手柄是否有效
    /// </summary>
    /// <returns>检查结果</returns>
    public static bool CheckControllerConnection()
    {
        // Only the first controller is checked; the second one does not affect the result.
        IController firstController = HVRControllerWrapper.GetFirstController();
        if (firstController == null || !firstController.IsAvailable())
        {
            VRLog.w(TAG, "When checking controller battery, controller not available failed");
            return false;
        }
        return true;
    }

    /// <summary>
    /// 为了兼容两种设备提供的枚举类型唯一对应的方法：获取当前头盔的具体类型并返回
    /// </summary>
    /// <returns> 返回手机VR设备的代系 Vr2/Halliday</returns>
    public static ProductGeneration DistinguishHelmetVersion()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                // Start value for the ref call; if GetHelmetInfo leaves it unchanged, the method
                // answers Vr2.
                HelmetModel helmetModel = HelmetModel.Walle;

                IHelmetHandle helmetHandle = HvrApi.GetHelmetHandle();
                if (helmetHandle == null)
                {
                    // VR1_0已经不维护，默认是WalleX
                    return ProductGeneration.Halliday;
                }

                helmetHandle.GetHelmetInfo(ref helmetModel);

                VRLog.i(TAG, "Helmet Model is : " + helmetModel + "    1 means Walle, 2 means WalleX, 3 means NotFound, 4 means Unknown");
                // Only Walle maps to Vr2; WalleX, not-found and unknown all map to Halliday, as
                // does every non-Android platform.
                return (helmetModel == HelmetModel.Walle) ? ProductGeneration.Vr2 : ProductGeneration.Halliday;
            case RuntimePlatform.WindowsEditor:
                // 编辑器没办法获取头盔类型，默认使用WalleX
                return ProductGeneration.Halliday;
            default:
                return ProductGeneration.Halliday;
        }
    }

    /// <summary>
    /// 跳转到主界面
    /// </summary>
    public void JumpToHomePage()
    {
        // Unlike the other members, this is an instance method, and it does nothing below Android
        // Q.
        if (ConnectAndroid.IsAndroidEqualAboveQ())
        {
            ConnectAndroid.OnPermissionCancelClicked();
            VRLog.i(TAG, "OnCancelClicked android system above Q, ReturnToHomeScene"); 
            WalleXSceneManager.Instance.ChangeSceneBySceneName("HomeScene", true);
        }
    }

    /// <summary>
    /// 判断是否是方块字符
    /// </summary>
    /// <returns>true or false</returns>
    public static bool IsSquareCharacter()
    {
        return Application.systemLanguage == SystemLanguage.Chinese
            || Application.systemLanguage == SystemLanguage.ChineseSimplified
            || Application.systemLanguage == SystemLanguage.ChineseTraditional
            || Application.systemLanguage == SystemLanguage.Japanese
            || Application.systemLanguage == SystemLanguage.Korean;
    }

    /// <summary>
    /// 应用中心6Dof应用置灰判断
    /// </summary>
    /// <param name="packageName">包名</param>
    /// <returns>包名</returns>
    public static bool CanOpenType(string packageName)
    {
        String defaultType = ConnectAndroid.GetDegreeType(packageName);
        // Apps of any type other than 6dof, compared case-insensitively, can always open; 6dof
        // apps open only when a Nolo controller is detected.
        bool canOpen = !defaultType.ToLower().Equals(SIX_DEGREE_TYPE) || HVRControllerWrapper.IsNolo();
        VRLog.d(TAG, "Can open " + packageName + ":" + canOpen);
        return canOpen;
    }

    /// <summary>
    /// NOLO欧拉角计算函数
    /// </summary>
    /// <param name="quat"> Unity四元数</param>
    /// <returns> 欧拉角 </returns>
    public static Vector3 GetEularAngle(Quaternion quat) 
    {
        float x = quat.x;
        float y = quat.y;
        float z = quat.z;
        float w = quat.w;
        // testResult works out to 2(wz - xy) and is the sine fed to Asin for the z angle.
        float testResult = -1 * 2 * (-1 * w * z + y * x);
        float eps = 0.0000001f;
        Vector3 rot = new Vector3();

        // Within 1e-7 of -1 or +1, z is fixed at -π/2 or +π/2 and y at 0, because y and x can no
        // longer be separated; this also keeps Asin inside its domain.
        if (testResult < -1 + eps) // singularity at north pole
        {
            rot.y = 0;
            rot.z = (float)(-Math.PI / 2);
            rot.x = (float)Math.Atan2(2 * (-1 * y * z + w * x), w * w + z * z - y * y - x * x);

        } else if (testResult > 1 - eps) // singularity at south pole
        {
            rot.y = 0;
            rot.z = (float)Math.PI / 2;
            rot.x = (float)Math.Atan2(2 * (-1 * y * z + w * x), w * w + z * z - y * y - x * x);

        } else {

            rot.y = (float)Math.Atan2(2 * (x * z + w * y), w * w + z * z - y * y - x * x);
            rot.z = (float)Math.Asin(testResult);
            // Angles are in radians, and x comes from the same formula in every branch. Example:
            // the identity (0,0,0,1) gives testResult 0 and the result (0,0,0).
            rot.x = (float)Math.Atan2(2 * (-1 * y * z + w * x), w * w + z * z - y * y - x * x);
        }
        return rot;
    }

    /// <summary>
    /// 获取文字的宽度，用默认字体大小获取文字宽度的包装方法
    /// </summary>
    /// <param name="content">content</param>
    /// <returns>文字宽度</returns>
    public static float GetTextPreferredWidth(string content)
    {
        // The font is loaded from Resources on every call; size 20 with both overflow modes set
        // measures one unwrapped line at scale 1.
        Font f = Resources.Load<Font>("HYQiHei-55S");
        TextGenerator textGenerator = new TextGenerator();
        TextGenerationSettings settings = new TextGenerationSettings()
        {
            font = f,
            fontSize = 20,
            lineSpacing = 1,
            scaleFactor = 1,
            verticalOverflow = VerticalWrapMode.Overflow,
            horizontalOverflow = HorizontalWrapMode.Overflow
        };
        return textGenerator.GetPreferredWidth(content, settings);
    }

    /// <summary>
    /// 获取文字的宽度
    /// </summary>
    /// <param name="content">content</param>
    /// <param name="fontSize">文本字体大小</param>
    /// <returns>文字宽度</returns>
    public static float GetTextPreferredWidth(string content, int fontSize)
    {
        Font f = Resources.Load<Font>("HYQiHei-55S");
        TextGenerator textGenerator = new TextGenerator();
        TextGenerationSettings settings = new TextGenerationSettings()
        {
            font = f,
            fontSize = fontSize,
            lineSpacing = 1,
            scaleFactor = 1,
            verticalOverflow = VerticalWrapMode.Overflow,
            horizontalOverflow = HorizontalWrapMode.Overflow
        };
        // Same as the one-argument overload but at the given size; TextAutoSize calls it with 24.
        return textGenerator.GetPreferredWidth(content, settings);
    }

    /// <summary>
    /// 获取限制宽度后的字符串
    /// </summary>
    /// <param name="content">content</param>
    /// <param name="limitWidth">限制宽度</param>
    /// <returns>限制宽度后的字符串</returns>
    public static string GetLimitWidthClippedStr(string content, float limitWidth)
    {
        char[] chars = content.ToCharArray();
        int charLength = chars.Length;
        float currentWidth = 0;
        StringBuilder modifiableString = new StringBuilder();
        for (int i = 0; i < charLength; ++i)
        {
            char c = chars[i];
            // Each character is measured on its own at size 20, loading the font each time, and
            // those single-character widths are summed.
            var width = GetTextPreferredWidth(c.ToString());
            currentWidth += width;
            modifiableString.Append(chars[i]);
            // The character that reaches the limit is kept before "...": with limit 30 and 12-wide
            // characters, three are kept (36), then "..." is added. Text that never reaches the
            // limit comes back whole, with no ellipsis.
            if (currentWidth >= limitWidth)
            {
                modifiableString.Append("...");
                break;
            }
        }
        return modifiableString.ToString();
    }
    // 让字体颜色渐变
    public static IEnumerator CycleColor(Text text, Color startColor, Color endColor, float duration)
    {
        // A coroutine: the caller must pass it to StartCoroutine, and it advances once per frame.
        float elapsedTime = 0.0f;
        while (elapsedTime <= duration)
        {
            elapsedTime += Time.deltaTime;
            // Color.Lerp clamps its fraction to 1, so the last frame, where elapsed passes
            // duration, lands on endColor; a duration of 0 sets endColor on the first frame.
            text.color = Color.Lerp(startColor, endColor, elapsedTime / duration);
            yield return null;
        }
    }

    /// <summary>
    /// 头盔代系，决定显示界面
    /// </summary>
    public enum ProductGeneration
    {
        /// <summary>
        /// WALLE
        /// </summary>
        Vr2,
        /// <summary>
        /// WALLEX
        /// </summary>
        Halliday
    };
}
