using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Launcher.Tests
{
    /// <summary>
    /// The home scenes as the engine loads them: ManagerScene with the launcher's singletons, routed on to HomeScene,
    /// then HomeScene's objects - the new home page (carousel, library page, footer docks, recent apps) or the older
    /// home page with tabs.
    /// </summary>
    public abstract class HomeKit : SceneKit
    {
        protected const string CAROUSEL = "HomeScene/FeatureCanvas/CarouselPanel";

        /// <summary>Adds T to the object at path (children made first) with its serialized fields set before it wakes.</summary>
        protected static T Wake<T>(string path, params object[] fields) where T : Component
        {
            GameObject go = Make(path);
            go.SetActive(false);
            T script = go.AddComponent<T>();
            for (int i = 0; i < fields.Length; i += 2)
            {
                Set(script, (string)fields[i], fields[i + 1]);
            }
            go.SetActive(true);
            return script;
        }

        /// <summary>
        /// Starts ManagerScene (the scene manager with its "Fading" child and the singletons beside it) and has it load
        /// HomeScene: Android asks for it with the jump type and answers the launcher's library request with the given
        /// json (a single app if none). HomeScene's objects are built when it loads, as the engine does; the frames run
        /// until then, and the built scene is returned.
        /// </summary>
        protected static T OpenHome<T>(System.Func<T> buildHome, string library = null, string jumpType = "jumpHomeScene")
        {
            foreach (string texture in new[] { "Textures/transparent0", "Textures/card_Recommended_card_empty",
                "back_oobe", "fore_oobe", "back_local", "fore_local" })
            {
                EngineHost.AddResource(texture, new Texture2D(2, 2));
            }
            Headset.Controller(1).Available = true;
            Headset.Controller(1).Present = true;
            AndroidSide.Answer("getJumpTypeWithUseState", jumpType);
            AndroidSide.Answer("request", "LAUNCH_APP", true);

            BuildManagerObjects();

            T home = default(T);
            EngineHost.SceneLoaded += scene =>
            {
                if (scene == WalleXSceneManager.HOME_SCENE)
                {
                    home = buildHome();
                }
            };
            EngineHost.Frame();
            Assert.True(EngineHost.SendMessage("WalleXSceneManager", "OnLibraryResponse",
                library ?? LibraryJson("com.example.app7", "1600000005000")));
            RunUntilLoaded(WalleXSceneManager.HOME_SCENE);
            return home;
        }

        /// <summary>Runs frames, a few milliseconds apart, until the condition holds (downloads end on other threads).</summary>
        protected static void RunUntil(Func<bool> condition)
        {
            for (int i = 0; i < 400 && !condition(); i++)
            {
                EngineHost.Frame();
                Thread.Sleep(5);
            }
            Assert.True(condition());
        }

        /// <summary>
        /// The posters' image server, on this machine: Url + "5x0.png" answers a PNG of 5 by 5 pixels (the number
        /// before the x); the names beginning with the held prefix are answered only after Release.
        /// </summary>
        protected sealed class PosterServer : IDisposable
        {
            private readonly HttpListener mListener = new HttpListener();
            private readonly TaskCompletionSource<bool> mRelease = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            private readonly string mHeld;
            private readonly string mFolder = Guid.NewGuid().ToString("N");
            private int mAnswered;

            public PosterServer(string held = null)
            {
                mHeld = held;
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = "http://127.0.0.1:" + port + "/" + mFolder + "/";
                mListener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                mListener.Start();
                Task.Run(async () =>
                {
                    while (true)
                    {
                        HttpListenerContext context = await mListener.GetContextAsync();
                        _ = Task.Run(() => Answer(context));
                    }
                });
            }

            public string Url { get; }

            /// <summary>The requests answered so far (held ones included, once released).</summary>
            public int Answered
            {
                get { return Volatile.Read(ref mAnswered); }
            }

            private async Task Answer(HttpListenerContext context)
            {
                string name = context.Request.Url.Segments.Last();
                if (mHeld != null && name.StartsWith(mHeld))
                {
                    await mRelease.Task;
                }
                int size = int.Parse(name.Split('x')[0]);
                byte[] png = new Texture2D(size, size).EncodeToPNG();
                try
                {
                    context.Response.ContentType = "image/png";
                    await context.Response.OutputStream.WriteAsync(png, 0, png.Length);
                    context.Response.Close();
                }
                catch (Exception)
                {
                    // The launcher dropped the download.
                }
                Interlocked.Increment(ref mAnswered);
            }

            public void Release()
            {
                mRelease.TrySetResult(true);
            }

            /// <summary>Stops serving and deletes the copies the launcher's texture cache saved of these posters.</summary>
            public void Dispose()
            {
                Release();
                mListener.Close();
                string saved = Path.Combine(Path.GetDirectoryName(Application.persistentDataPath), "featured");
                if (Directory.Exists(saved))
                {
                    foreach (string file in Directory.GetFiles(saved, mFolder + "*"))
                    {
                        File.Delete(file);
                    }
                }
            }
        }

        protected static void RunUntilLoaded(string scene)
        {
            for (int i = 0; i < 300 && !EngineHost.LoadedScenes.Contains(scene); i++)
            {
                EngineHost.Frame();
            }
            Assert.Contains(scene, EngineHost.LoadedScenes);
        }

        /// <summary>
        /// The new HomeScene: HomeSceneManager over the featured page (nine-card carousel, four recent-app cards), the
        /// library page with its operation manager, the signal canvas and the footer docks.
        /// </summary>
        protected static HomeSceneManager BuildHome()
        {
            Transform[] panels = new Transform[9];
            Transform[] slots = new Transform[9];
            for (int i = 0; i < 9; i++)
            {
                string slot = CAROUSEL + "/Card" + i;
                Make(slot + "/Panel/PostImage/BackgroundImage", typeof(Image));
                Make(slot + "/Panel/PostImage/Image/Failed");
                Make(slot + "/Panel/PostImage/Image", typeof(Image));
                Make(slot + "/Panel/InfoBar/Title", typeof(Text));
                panels[i] = Make(slot + "/Panel", typeof(Animator), typeof(FeaturedPanelControllerV3)).transform;
                slots[i] = Make(slot, typeof(Animator), typeof(FeaturedCrossLayerPanelController), typeof(CarouselController)).transform;
                Set(slots[i].GetComponent<CarouselController>(), "mAnimator", slots[i].GetComponent<Animator>());
            }
            FeaturedCanvasControllerV3 carousel = Add<FeaturedCanvasControllerV3>(CAROUSEL);
            Set(carousel, "mFeaturedPanels", panels);
            Set(carousel, "mSiblingPanels", slots);

            LastOpenedAppPanel[] recent = new LastOpenedAppPanel[4];
            for (int i = 0; i < 4; i++)
            {
                string card = "HomeScene/FeatureCanvas/RecentApps/Recent" + i;
                Make(card + "/Panel/PostImage/BackgroundImage", typeof(Image));
                Make(card + "/Panel/PostImage/ForegroundImage", typeof(Image));
                Make(card + "/Panel/InfoBar/Title", typeof(Text));
                recent[i] = Make(card + "/Panel", typeof(Animator), typeof(LastOpenedAppPanel)).GetComponent<LastOpenedAppPanel>();
                Set(recent[i], "index", i);
                Make(card, typeof(LastOpenedCrossLayerPanelController));
            }
            Set(Add<LastOpenedApps>("HomeScene/FeatureCanvas/RecentApps"), "lastOpenedAppPanels", recent);

            Make("HomeScene/LibraryCanvas/NaviPanel/PageNaviPanel/PrePageButton", typeof(Button));
            Make("HomeScene/LibraryCanvas/NaviPanel/PageNaviPanel/NextPageButton", typeof(Button));
            Make("HomeScene/LibraryCanvas/NaviPanel/PageNaviPanel/PageDetail", typeof(Text));
            Make("HomeScene/LibraryCanvas/NaviPanel/BackNaviPanel");
            Make("HomeScene/LibraryCanvas/EditPanel/Text", typeof(Text));
            CanvasGroup library = Make("HomeScene/LibraryCanvas", typeof(CanvasGroup), typeof(LibraryOperationManager)).GetComponent<CanvasGroup>();
            // The library page starts hidden behind the home page.
            library.alpha = 0f;
            library.interactable = false;
            library.blocksRaycasts = false;

            FooterDockController[] docks =
            {
                Dock("HomeScene/Footer/Store", DockType.STORE, "dock_store"),
                Dock("HomeScene/Footer/Video", DockType.VIDEO, "dock_video"),
                Dock("HomeScene/Footer/Settings", DockType.SETTINGS, "dock_settings"),
                Dock("HomeScene/Footer/Library", DockType.LIBRARY, "dock_library"),
                Dock("HomeScene/Footer/VirtualScreen", DockType.VIRTUAL_SCREEN, "dock_virtual_screen"),
            };
            FooterControllerV3 footer = Add<FooterControllerV3>("HomeScene/Footer");
            Set(footer, "mDockControllers", docks);
            Set(footer, "mHomeCanvas", GameObject.Find("HomeScene/FeatureCanvas").transform);
            Set(footer, "mLibCanvas", GameObject.Find("HomeScene/LibraryCanvas").transform);

            Make("HomeScene", typeof(Animator));
            HomeSceneManager home = Add<HomeSceneManager>("HomeScene");
            Set(home, "mLibraryPage", GameObject.Find("HomeScene/LibraryCanvas").transform);
            Set(home, "mHomePageCanvasGroup", Add<CanvasGroup>("HomeScene/FeatureCanvas"));
            Set(home, "mLibraryPageCanvasGroup", library);
            Set(home, "mSignalCanvasGroup", Add<CanvasGroup>("HomeScene/SignalCanvas"));
            Set(home, "mCanvasGroups", new[] { Add<CanvasGroup>("HomeScene/Footer") });
            return home;
        }

        protected static FooterDockController Dock(string path, DockType type, string name)
        {
            Make(path + "/Text", typeof(Text));
            Make(path, typeof(Animator));
            return Wake<FooterDockController>(path, "mDockType", type, "mDockName", name);
        }

        /// <summary>
        /// The older HomeScene: FeatureCanvasController with ten featured panels (a top and a bottom page of five), the
        /// tab bar (dot bar and three tab buttons wired to the canvas), two recent-app and one recent-video card.
        /// </summary>
        protected static FeatureCanvasController BuildOldHome()
        {
            const string CANVAS = "HomeScene/FeatureCanvas";
            Transform[] panels = new Transform[10];
            for (int i = 0; i < 10; i++)
            {
                string panel = CANVAS + "/Panel" + i;
                Make(panel + "/PostImage/Image/Failed");
                Make(panel + "/PostImage/Image", typeof(Image));
                Make(panel + "/InfoBar/Title", typeof(Text));
                Make(panel + "/InfoBar/Score", typeof(Text));
                panels[i] = Make(panel, typeof(Animator), typeof(FeaturedPanelController)).transform;
            }
            Transform[] apps = new Transform[2];
            for (int i = 0; i < 2; i++)
            {
                Make(CANVAS + "/RecentApp" + i + "/PostImage/Image", typeof(Image));
                Make(CANVAS + "/RecentApp" + i + "/InfoBar/Title", typeof(Text));
                Make(CANVAS + "/RecentApp" + i, typeof(Animator));
                apps[i] = Wake<LastOpenedAppPanelController>(CANVAS + "/RecentApp" + i, "mIndex", i).transform;
            }
            Make(CANVAS + "/RecentVideo0/PostImage/Image/Failed");
            Make(CANVAS + "/RecentVideo0/PostImage/Image", typeof(Image));
            Make(CANVAS + "/RecentVideo0/InfoBar/Title", typeof(Text));
            Make(CANVAS + "/RecentVideo0", typeof(Animator), typeof(LastOpenedVideoPanelController));

            LibraryDockController[] dots = new LibraryDockController[6];
            for (int i = 0; i < 6; i++)
            {
                Make(CANVAS + "/DotBar/Dot" + i, typeof(Image));
                dots[i] = Wake<LibraryDockController>(CANVAS + "/DotBar/Dot" + i, "normalColor", Color.white, "hightlightColor", Color.red);
            }
            foreach (string tab in new[] { "VideoTabPage", "GameTabPage", "AppTabPage" })
            {
                Make(CANVAS + "/DotBar/" + tab + "/Text", typeof(Text));
                Make(CANVAS + "/DotBar/" + tab, typeof(Animator), typeof(FeatureTabButton), typeof(Button));
            }
            FeatureDotBarController dotBar = Wake<FeatureDotBarController>(CANVAS + "/DotBar", "mDotAndTablines", dots);

            Make(CANVAS + "/RecentAppText", typeof(Text));
            Make(CANVAS + "/RecentVideoText", typeof(Text));
            Make(CANVAS + "/DockBar/ProjectionEntryButton");
            FeatureCanvasController canvas = Add<FeatureCanvasController>(CANVAS);
            Set(canvas, "mFeaturedPanels", panels);
            Set(canvas, "mLastOpenedAppsPanels", apps);
            Set(canvas, "mLastOpenedVideosPanels", new[] { GameObject.Find(CANVAS + "/RecentVideo0").transform });
            Set(canvas, "mDotBarController", dotBar);
            Tab("VideoTabPage").onClick.AddListener(canvas.GetTheTargetPageVideosFromButtonClicking);
            Tab("GameTabPage").onClick.AddListener(canvas.GetTheTargetPageGamesFromButtonClicking);
            Tab("AppTabPage").onClick.AddListener(canvas.GetTheTargetPageAppsFromButtonClicking);
            return canvas;
        }

        protected static Button Tab(string name)
        {
            return GameObject.Find("HomeScene/FeatureCanvas/DotBar/" + name).GetComponent<Button>();
        }

        /// <summary>
        /// The featured apps' json as Android sends it: count, list of FeaturedPanelAppItem (the apps, then the games
        /// named "Game 0"... with isGame set; logo and icon poster + i + ".png" when a poster is given), rtnCode.
        /// </summary>
        protected static string FeaturedJson(int count, int games = 0, string poster = "")
        {
            IEnumerable<string> items = Enumerable.Range(0, count + games).Select(i =>
                "{\"logo\":\"" + (poster == "" ? "" : poster + i + ".png") + "\",\"icon\":\"" + (poster == "" ? "" : poster + i + ".png")
                + "\",\"name\":\"" + (i < count ? "App " + i : "Game " + (i - count)) + "\",\"package\":\"com.example.app" + i
                + "\",\"appDetailID\":\"C10" + i + "\",\"stars\":4.0,\"isGame\":" + (i >= count ? "true" : "false") + "}");
            return "{\"count\":" + (count + games) + ",\"list\":[" + string.Join(",", items) + "],\"rtnCode\":0}";
        }

        /// <summary>The library json Android sends to OnLibraryResponse: each app's package, name (its last part) and times.</summary>
        protected static string LibraryJson(params string[] packageAndLastOpened)
        {
            IEnumerable<string> items = Enumerable.Range(0, packageAndLastOpened.Length / 2).Select(i =>
                "{\"packageName\":\"" + packageAndLastOpened[2 * i] + "\",\"appName\":\""
                + packageAndLastOpened[2 * i].Split('.').Last() + "\",\"lastOpenedTime\":\"" + packageAndLastOpened[2 * i + 1] + "\",\"installedTime\":\"1600000000000\"}");
            return "{\"LibraryContents\":[" + string.Join(",", items) + "]}";
        }

        protected static string Title(string path)
        {
            return GameObject.Find(path).transform.Find("InfoBar/Title").GetComponent<Text>().text;
        }

        /// <summary>The app messages Android received with request("LAUNCH_APP", message).</summary>
        protected static List<string> Launches()
        {
            return Sent("request").Where(c => "LAUNCH_APP".Equals(c.Args[0])).Select(c => (string)c.Args[1]).ToList();
        }
    }
}
