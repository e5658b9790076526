using System;
using System.IO;
using System.Linq;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;
using FenleLin;
using UnityEngine;
using Xunit;

// The tool scenes: the sample scene (tables, login, the sample request) and the map editor.
public class ToolScenesTests
{
    [Fact]
    public void SampleSceneLoadsItsTablesLogsInAndHasTheServerAddTwoNumbers()
    {
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(TextWriter.Synchronized(log)); // what the scene logs (the network thread logs too)
        try
        {
            using (var game = new GameRun("sample"))
            {
                game.Run("click SampleManager.OnClick_LoadExcel");
                game.Run("click SampleManager.OnClick_ShowExcelData");
                Assert.Contains("Absorb Localization Name = en", log.ToString());
                Assert.Contains("[SampleExcelEntity] : id=id03,intValue=3,MyValue=[three]", log.ToString());
                Assert.Equal("Done.", GameOPResultCode.Success.getDisplayString());

                game.Run("click SampleManager.OnClick_ConnectToPhoton");
                game.Until(() => DorvimexPhotonClient.Instance.State == PhotonClientState.LoggedIn); // ready for requests
                game.Run("type SampleManager.inpAccountName sam");
                game.Run("click SampleManager.OnClick_LoginToPhoton");
                game.Until(() => log.ToString().Contains("Login Success! (account = sam)"));
                game.Run("type SampleManager.inpNumber1 3");
                game.Run("type SampleManager.inpNumber2 4");
                game.Run("click SampleManager.OnClick_SendSampleRequest");
                game.Until(() => game.Show().Contains("txtNumberAnswer: 7"));
            }
        }
        finally
        {
            Console.SetOut(console);
        }
    }

    // A left click on the slot at (x, y) of the map, where the editor's camera shows it.
    static void ClickSlot(GameRun game, int x, int y)
    {
        var point = Camera.main.WorldToScreenPoint(BattleDisplayUtilities.getPositionByGridSlot(x, y));
        game.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "mouse {0} {1}", point.x, point.y));
    }

    [Fact]
    public void MapEditorEditsAMapSavesItUnderANewNameAndTheGameLoadsIt()
    {
        const string name = "ToolScenesTestMap";
        string saved = Path.Combine(Application.dataPath, "Resources", "MapData", name + ".txt");
        try
        {
            using (var game = new GameRun("mapeditor"))
            {
                game.Run("type MapEditor.fileNameDropdown MetaV3_1");
                game.Run("click MapEditor.OnValueChaged_FileNameDropdown");
                game.Until(() => game.Show().Contains("讀檔成功 MetaV3_1"));
                Assert.NotEmpty(MapEditor.Instance.mapData.originListData);

                game.Run("type MapEditor.mapSizeXInputField 3");
                game.Run("type MapEditor.mapSizeYInputField 2");
                game.Run("click MapEditor.OnClick_SetButton");
                game.Run("frames 3");
                game.Run("type MapEditorTab_PaintSlot.slotEffectDropdown Add30Mana");
                ClickSlot(game, 0, 0);
                game.Run("type MapEditorTab_PaintSlot.slotEffectDropdown None");
                foreach (var slot in new[] { "1,0", "2,0", "2,1", "1,1", "0,1" }) // a map is a ring road
                    ClickSlot(game, int.Parse(slot.Substring(0, 1)), int.Parse(slot.Substring(2)));

                game.Run("click MapEditor.OnClick_ChangeTab 3");
                ClickSlot(game, 1, 0);
                game.Run("click MapEditorTab_SlotSelect.OnClick_AddNewStartPoint");
                game.Run("click Editor_DirectionPanel.OnClick_Direction Left");
                game.Run("click MapEditor.OnClick_ChangeTab 4");
                game.Run("click MapEditorTab_SundrySetting.OnClick_NewSundry");

                game.Run("type MapEditor.saveFileNameInputField " + name);
                game.Run("click MapEditor.OnClick_SaveFile");
                game.Run("click MapEditor.OnClick_RefreshFiles");
                game.Run("type MapEditor.fileNameDropdown " + name);
                game.Run("click MapEditor.OnValueChaged_FileNameDropdown");
                game.Until(() => game.Show().Contains("讀檔成功 " + name));

                foreach (var map in new[] { MapEditor.Instance.mapData, MapLoader.Instance.LoadMap(name) })
                {
                    Assert.Equal(new[] { 3, 2 }, new[] { map.xSize, map.ySize });
                    Assert.Equal(new[] { "0,0 MapSlotEffect_Add30Mana", "0,1 MapSlotEffect_None", "1,0 MapSlotEffect_None", "1,1 MapSlotEffect_None", "2,0 MapSlotEffect_None", "2,1 MapSlotEffect_None" },
                        map.originListData.Select(s => s.x + "," + s.y + " " + s.slotEffect.GetType().Name).OrderBy(s => s).ToArray());
                    var start = map.startPoints.Single();
                    Assert.Equal(new object[] { 1, 0, EDirection.Left }, new object[] { start.x, start.y, start.startDirection });
                    Assert.IsType<UselessSundryObject>(map.originSundryData.Values.Single());
                }
            }
        }
        finally
        {
            File.Delete(saved);
        }
    }
}
