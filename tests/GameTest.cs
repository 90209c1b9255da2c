/*
 * Sets up each xUnit test with its own temporary save folder, which the engine replacement reads
 * through UNITY_PERSISTENT_DATA_PATH. It also gives helpers that build the scene, feed Host
 * command scripts and look up objects by name. That variable and the Host's world are shared by
 * the whole process, so the assembly turns off parallel test runs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// 每个测试是一次新的运行：新的存档目录，场景由启动程序构建
public abstract class GameTest
{
    protected const string Login = "type PlayerNameInputField bob\nclick EnterGameButton\n";
    protected const string Win = "click StartGameButton\nclick GodButton\nwait 7\n"; // 绝技后碰撞，对手先倒下
    protected readonly string dataPath = Directory.CreateTempSubdirectory().FullName;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
        // A static field keeps its value across tests in one process, so each test resets it
        // before its scene is built.
        GyroItemControl.playIndex = -1;
    }

    protected static string Start(string script)
    {
        Program.BuildScene();
        return Host.Run(script);
    }

    protected static string Run(string script) => Host.Run(script);
    protected static T Get<T>(string name) => Host.Find(name).GetComponent<T>();
    protected static Vector3 Position(string name) => Host.Find(name).transform.position;
    protected static SelfGyroControl Self => Get<SelfGyroControl>("SelfGyro0(Clone)");
    protected static EnemyGyroControl Enemy => Host.All().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<EnemyGyroControl>()).First(e => e != null);
    protected string PlayerJson => File.ReadAllText(Path.Combine(dataPath, "player.json"));

    // 写入一个已有玩家
    protected void SavePlayer(string fields) =>
        File.WriteAllText(Path.Combine(dataPath, "player.json"), "{\"playersList\":[{\"name\":\"bob\",\"gyroUnlocksList\":[true,false,false,false,false,false,false,false,false,false,false,false]," + fields + "}]}");
}
