using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using DotsExample;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DotsTests
{
    /// <summary>
    /// Starts the game as the example does, on a fresh engine and this test's own PlayerPrefs file,
    /// and plays it with the example's commands.
    /// </summary>
    public abstract class Play : IDisposable
    {
        static readonly TextWriter console = Console.Out;
        /// <summary>The game's static fields as a new process has them.</summary>
        static readonly List<(FieldInfo, object)> statics = typeof(GameControl).Assembly.GetTypes()
            .Where(t => !t.IsGenericTypeDefinition)
            .SelectMany(t =>
            {
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly);
            })
            .Select(f => (f, f.GetValue(null))).ToList();
        readonly string prefs = Path.GetTempFileName();
        protected StringWriter output;

        protected Play() => Start();

        /// <summary>No script may have thrown, as Unity would have logged it.</summary>
        public void Dispose()
        {
            Console.SetOut(console);
            File.Delete(prefs);
            Assert.Equal("", string.Join("\n", EngineHost.exceptions));
        }

        protected static GameControl game => Scene.Game;
        protected string Output => output.ToString();
        protected static List<Dot> Dots => game.gameObject.GetComponentsInChildren<Dot>().ToList();

        /// <summary>A start as a new process makes it: the game's statics fresh, the scene built, one frame.</summary>
        protected void Start(int bestScore = -1, Action before = null)
        {
            foreach ((FieldInfo field, object value) in statics)
                field.SetValue(null, value is IEnumerable && value.GetType().IsGenericType ? Activator.CreateInstance(value.GetType(), value) : value);
            EngineHost.Reset();
            EngineHost.SetPrefsFile(prefs);
            if (bestScore >= 0)
                PlayerPrefs.SetInt("bestScore", bestScore);
            before?.Invoke();
            output = new StringWriter();
            Console.SetOut(output);
            Scene.Build();
            EngineHost.Frame();
        }

        protected static void Run(params string[] commands)
        {
            foreach (string command in commands)
                Program.Run(command);
        }

        protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

        protected static bool Shown(string menu) => Scene.Menus.Cast<Transform>().Single(m => m.name == menu).gameObject.activeSelf;

        protected static string Best => game.bestScoreGO.GetComponent<UnityEngine.UI.Text>().text;

        protected static Theme ThemeNamed(string name) => game.themes.Single(t => t.name == name);

        /// <summary>A good or star dot on screen that no touch has grown yet.</summary>
        protected static bool Fresh(Dot d) => d.type != "bad" && (d.type == "good" ? d.visibleObject : d.starObject).GetComponent<SphereCollider>().enabled;

        /// <summary>Runs frames until a dot that matches is on screen.</summary>
        protected static Dot Await(Func<Dot, bool> match)
        {
            for (int frame = 0; frame < 900; frame++)
            {
                Dot dot = Dots.FirstOrDefault(d => match(d) && d.transform.position.y < 7.2f && d.transform.position.y > -3);
                if (dot)
                    return dot;
                EngineHost.Frame();
            }
            throw new Exception("No such dot came");
        }

        protected static void Touch(Dot dot)
        {
            Vector3 p = Scene.Camera.WorldToScreenPoint(dot.transform.position);
            Run("touch " + Math.Round(p.x) + " " + Math.Round(p.y));
        }

        protected static Dot TouchGood()
        {
            Dot dot = Await(d => Fresh(d) && d.type == "good");
            Touch(dot);
            return dot;
        }

        /// <summary>Runs frames until the round is over.</summary>
        protected static void AwaitEnd()
        {
            for (int frame = 0; frame < 1200 && game.state == "playing"; frame++)
                EngineHost.Frame();
            Assert.Equal("menu", game.state);
        }

        /// <summary>The count of the quest's dots-joined event on Play Games; it throws if the fetch never answers.</summary>
        protected static ulong JoinedDots()
        {
            ulong? joined = null;
            PlayGamesPlatform.Instance.Events.FetchEvent(DataSource.ReadNetworkOnly, "EVENT_DOTS_JOINED", (status, e) => joined = e.CurrentCount);
            return joined.Value;
        }

        /// <summary>Stops the columns, so that only the test's own dots come.</summary>
        protected static void Quiet()
        {
            foreach (Column column in game.gameObject.GetComponentsInChildren<Column>())
                column.CancelInvoke("AddDot");
        }

        /// <summary>A dot that the test adds at the top of a column, as a column does.</summary>
        protected static Dot AddDot(float x, float typeRoll)
        {
            game.AddDot(x, typeRoll);
            return Dots.Last(d => d.transform.position.y == 7);
        }
    }
}
