using System.Collections.Generic;
using System.IO;
using System.Text;
using MessagePack;
using PelbeVik;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void BootOpensTheTitleWindowFromItsMasterRow()
    {
        Assert.Contains("RootGamePresenter start....", Log.ToString());
        Assert.Contains("Initialize....", Log.ToString());
        Assert.Equal(SceneConst.RootName.TITLE, ViewController.Instance.nowRoot.Value.key);
        Assert.True(Host.Find<TitleView>().gameObject.activeInHierarchy);
        Assert.Equal("TitleRoot", MstViewRootModel.GetRecordBy((int)SceneConst.RootName.TITLE).prefab);
        // The default options must resolve master rows with the generated formatter.
        Assert.IsType<GeneratedMessagePackResolver.MstViewRoot_MMItemFormatter>(MessagePackSerializer.DefaultOptions.Resolver.GetFormatter<MstViewRoot_MMItem>());
    }

    [Fact]
    public void BestScoreIsReadBackByTheNextSetupAndIsNotPlainOnDisk()
    {
        SaveCentre.Instance.WriteBestScore(4321);
        // A new SaveCentre reads the file rather than Instance's memory, so this proves the score
        // reached disk.
        var next = new SaveCentre();
        next.Setup();
        Assert.Equal(4321, next.BestScore);
        var file = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "QuickSave", "SaveData.json"));
        // Neither the value nor the key name may appear as UTF-8 text in the file.
        Assert.DoesNotContain("4321", Encoding.UTF8.GetString(file));
        Assert.DoesNotContain("BestScore", Encoding.UTF8.GetString(file));
    }

    [Fact]
    public void UnknownMasterKeyThrows()
    {
        Assert.Throws<KeyNotFoundException>(() => MstViewRootModel.GetRecordBy(99));
    }

    [Fact]
    public void GeneratedFormatterKeepsAllNineFieldsAndSkipsUnknownKeys()
    {
        var item = new MstViewRoot_MMItem { key = 7, rootDisplayName = "R", prefab = "P", bgmName = "B", showTitle = true,
            showHeader = true, showFooter = true, showDisplayBtn = true, activeFooterBtn = true };
        var options = MessagePackSerializer.DefaultOptions;
        Assert.Equivalent(item, MessagePackSerializer.Deserialize<MstViewRoot_MMItem>(MessagePackSerializer.Serialize(item, options), options));
        // "kez" and "unknownField" match no field and must be skipped. showTitle is absent, so it
        // keeps its default false.
        var data = new Dictionary<string, object> { ["kez"] = 1, ["key"] = 3, ["unknownField"] = new[] { 1, 2 }, ["prefab"] = "Q" };
        var read = MessagePackSerializer.Deserialize<MstViewRoot_MMItem>(MessagePackSerializer.Serialize(data, options), options);
        Assert.Equal((3, "Q", false), (read.key, read.prefab, read.showTitle));
    }
}
