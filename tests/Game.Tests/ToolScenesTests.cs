/*
 * Drives three tool scenes through the host and checks what each changes. The sample scene loads
 * its tables, logs in to the Photon client and has the server add two numbers. The map editor
 * loads a map, paints a 3 by 3 one, saves it under a test name and reads it back through both the
 * editor and the game's map loader, and then two AI players battle on it. The main panel's test
 * popup changes one player's data, and each change is checked on the server's document and on the
 * client's copy.
 */
using System;
using System.IO;
using System.Linq;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;
using FenleLin;
using UnityEngine;
using Xunit;

// The tool scenes: the sample scene (tables, login, the sample request), the map editor, and the main panel's test functions.
public class ToolScenesTests
{
    [Fact]
    public void SampleSceneLoadsItsTablesLogsInAndHasTheServerAddTwoNumbers()
    {
        // Console output is sent to a writer so the scene's log lines can be searched, and the
        // finally block puts the original writer back even when an assertion fails.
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
                // The login is confirmed from the log line, not from anything shown on screen.
                game.Until(() => log.ToString().Contains("Login Success! (account = sam)"));
                game.Run("type SampleManager.inpNumber1 3");
                game.Run("type SampleManager.inpNumber2 4");
                game.Run("click SampleManager.OnClick_SendSampleRequest");
                // With 3 and 4 typed in, the server's answer field shows 7.
                game.Until(() => game.Show().Contains("txtNumberAnswer: 7"));
                // Only the first number changes, to -3, and the second stays at 4. The server
                // refuses it, and its message appears in the same answer field.
                game.Run("type SampleManager.inpNumber1 -3");
                game.Run("click SampleManager.OnClick_SendSampleRequest");
                game.Until(() => game.Show().Contains("txtNumberAnswer: Sample request needs positive number."));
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
        // The slot's world position is turned into a screen point through the main camera, so the
        // mouse command lands where the slot is drawn.
        var point = Camera.main.WorldToScreenPoint(BattleDisplayUtilities.getPositionByGridSlot(x, y));
        // Invariant culture keeps the decimal point a dot, so the command reads the same on any
        // machine locale.
        game.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "mouse {0} {1}", point.x, point.y));
    }

    [Fact]
    public void MapEditorEditsAMapSavesItUnderANewNameAndTheGameLoadsIt()
    {
        const string name = "ToolScenesTestMap";
        // The file the save is expected to write. The finally block deletes it so no test map is
        // left behind.
        string saved = Path.Combine(Application.dataPath, "Resources", "MapData", name + ".txt");
        try
        {
            using (var game = new GameRun("mapeditor"))
            {
                game.Run("type MapEditor.fileNameDropdown MetaV3_1");
                game.Run("click MapEditor.OnValueChaged_FileNameDropdown");
                game.Until(() => game.Show().Contains("讀檔成功 MetaV3_1"));
                // A non-empty slot list shows that the existing map actually loaded before it is
                // edited.
                Assert.NotEmpty(MapEditor.Instance.mapData.originListData);

                game.Run("type MapEditor.mapSizeXInputField 3");
                game.Run("type MapEditor.mapSizeYInputField 3");
                game.Run("click MapEditor.OnClick_SetButton");
                // The frames give the editor time to rebuild the 3 by 3 grid before any slot is
                // painted.
                game.Run("frames 3");
                foreach (var paint in new[] { "Add30Mana 0,0", "None 1,1", "None 1,0", "Wonder 2,0", "Portal 2,1", "None 2,2", "None 1,2", "None 0,2", "None 0,1" }) // a ring road and one more
                {
                    game.Run("type MapEditorTab_PaintSlot.slotEffectDropdown " + paint.Split(' ')[0]);
                    // The slot is read from the last three characters as single digits. "Portal
                    // 2,1" gives x = '2' - '0' = 2 and y = 1, so only coordinates 0 to 9 work.
                    ClickSlot(game, paint[paint.Length - 3] - '0', paint[paint.Length - 1] - '0');
                }
                game.Run("click MapEditor.OnClick_ChangeTab 1"); // opening the tab keeps the current slot (0,1)
                // After this click the map has no slot at (1,1): the list checked below holds the
                // other eight.
                ClickSlot(game, 1, 1);

                game.Run("click MapEditor.OnClick_ChangeTab 3");
                foreach (var start in new[] { "1,0 Left", "1,2 Right" })
                {
                    // Digits at positions 0 and 2 give the slot, and the text from position 4
                    // gives the direction, so "1,2 Right" means slot (1,2) facing Right.
                    ClickSlot(game, start[0] - '0', start[2] - '0');
                    game.Run("click MapEditorTab_SlotSelect.OnClick_AddNewStartPoint");
                    game.Run("click Editor_DirectionPanel.OnClick_Direction " + start.Substring(4));
                }
                // The wonder slot is linked to wonder index 0, and the portal slot below gets the
                // target (0,0).
                ClickSlot(game, 2, 0);
                game.Run("type MapEditorTab_SlotSelect.inputWonderIndex 0");
                game.Run("click MapEditorTab_SlotSelect.OnValueChange_WonderPanelIndex");
                ClickSlot(game, 2, 1);
                game.Run("type MapEditorTab_SlotSelect.inputPortalXpos 0");
                game.Run("click MapEditorTab_SlotSelect.OnValueChange_PortalXPos");
                game.Run("type MapEditorTab_SlotSelect.inputPortalYpos 0");
                game.Run("click MapEditorTab_SlotSelect.OnValueChange_PortalYPos");
                game.Run("click MapEditor.OnClick_ChangeTab 4");
                game.Run("type MapEditorTab_SundrySetting.newSundryDropDown Wonder");
                game.Run("click MapEditorTab_SundrySetting.OnClick_NewSundry");

                game.Run("type MapEditor.saveFileNameInputField " + name);
                game.Run("click MapEditor.OnClick_SaveFile");
                // Refreshing puts the newly saved file into the dropdown so it can be selected and
                // loaded.
                game.Run("click MapEditor.OnClick_RefreshFiles");
                game.Run("type MapEditor.fileNameDropdown " + name);
                game.Run("click MapEditor.OnValueChaged_FileNameDropdown");
                game.Until(() => game.Show().Contains("讀檔成功 " + name));

                // The same checks run on the editor's reloaded data and on the game's map loader,
                // so the saved file must read back alike both ways.
                foreach (var map in new[] { MapEditor.Instance.mapData, MapLoader.Instance.LoadMap(name) })
                {
                    Assert.Equal(new[] { 3, 3 }, new[] { map.xSize, map.ySize });
                    Assert.Equal(new[] { "0,0 MapSlotEffect_Add30Mana", "0,1 MapSlotEffect_None", "0,2 MapSlotEffect_None", "1,0 MapSlotEffect_None", "1,2 MapSlotEffect_None", "2,0 MapSlotEffect_Wonder", "2,1 MapSlotEffect_Portal", "2,2 MapSlotEffect_None" },
                        map.originListData.Select(s => s.x + "," + s.y + " " + s.slotEffect.GetType().Name).OrderBy(s => s).ToArray());
                    Assert.Equal(new[] { "1,0 Left", "1,2 Right" }, map.startPoints.Select(p => p.x + "," + p.y + " " + p.startDirection).ToArray());
                    Assert.Equal(0, ((MapSlotEffect_Wonder)map.originListData.Single(s => s.x == 2 && s.y == 0).slotEffect).linkWonderId);
                    var portal = (MapSlotEffect_Portal)map.originListData.Single(s => s.x == 2 && s.y == 1).slotEffect;
                    Assert.Equal(new[] { 0, 0 }, new[] { portal.targetSlotX, portal.targetSlotY });
                    Assert.IsType<WonderSundry>(map.originSundryData[0]);
                }

                // two AI bots play on it
                var bs = BattleSetting.GetFakeAIData(3, "Pe00003", 0, false);
                bs.battleSetting.MapName = name;
                // The battle is built on the saved map by name, with both players driven by local
                // AI input.
                var battle = BattleRulesTests.NewBattle(bs.battleSetting, typeof(LocalAIBattleInput), typeof(LocalAIBattleInput));
                AIDecisionMaker.Instance.Init(bs.aIPlayerData);
                battle.StartGame();
                // The wait ends when the battle is over or the turn count passes 6, whichever
                // comes first.
                game.Until(() => battle.over != null || battle.dataModel.turnCount > 6, 60 * 60);
                // More than four dice rolls show the players could move around the new map.
                Assert.True(battle.pastPIAQueue.OfType<RollDicePIAction>().Count() > 4);
            }
        }
        finally
        {
            File.Delete(saved);
        }
    }

    /// <summary>
    /// The client's copy and the server's document for the same account are read fresh on each use,
    /// so every check sees the latest state.
    /// </summary>
    static Dorvimex.Game.Data.PlayerData Client { get { return ClientDataController.Instance.fromServerData.playerData; } }
    static Dorvimex.Game.Data.PlayerData Server { get { return Host.Server.GetDocument("tess"); } }

    [Fact]
    public void TestButtonFunctionsChangeThePlayersDataOnBothSidesAndTheLobbyShowsIt()
    {
        using (var game = new GameRun())
        {
            game.Login("tess", "pw");
            game.UntilShown("MainPanel");
            Assert.Contains("numberOfQuestText: 1", game.Show());
            game.Run("click MainPanel.OnClick_TestPanel");
            game.UntilShown("TestFunctionPopup");

            game.Run("click TestFunctionPopup.OnClick_TestBattle true"); // a won battle: the cycle's chest, the battle missions, ELO +30
            game.Until(() => Client.playerChest.Count == 1);
            Assert.Equal(Server.playerChest.Keys, Client.playerChest.Keys);
            // A won battle raises ELO from 0 to 30 on both sides.
            Assert.Equal(new[] { 30, 30 }, new[] { Server.playerDBEntity.ELO, Client.playerDBEntity.ELO });
            game.Run("click TestFunctionPopup.OnClick_TestBattle false"); // a lost one: ELO -30
            // The lost battle brings the client's ELO back to 0, and the server's is then checked
            // to match.
            game.Until(() => Client.playerDBEntity.ELO == 0);
            Assert.Equal(0, Server.playerDBEntity.ELO);

            game.Run("click TestFunctionPopup.OnClick_Close");
            game.Run("click MainPanel.Onclick_ChestButton");
            game.UntilShown("MainChestPanel");
            game.Run("click ChestScript.Onclick_Me");
            game.UntilShown("ChestInfoPanel");
            game.Run("click ChestInfoPanel.OperateButton");
            game.Until(() => Client.playerChest.Values.Single().ActiveStatus == EChestActiveStatus.Cycle_Countdown);
            // Both start times are kept so the shift after the time skip can be measured on each
            // side.
            DateTime started = Server.playerChest.Values.Single().ChestStartTime, shown = Client.playerChest.Values.Single().ChestStartTime;
            game.Run("click MainChestPanel.Onclick_HidePanel");
            game.Run("click MainPanel.OnClick_TestPanel");
            game.UntilShown("TestFunctionPopup");
            game.Run("click TestFunctionPopup.OnClick_HourPass 1");
            // The skip moves the client's chest start back by 3570 seconds, and the server's start
            // moves back by the same amount.
            game.Until(() => Client.playerChest.Values.Single().ChestStartTime == shown - TimeSpan.FromSeconds(3570));
            Assert.Equal(started - TimeSpan.FromSeconds(3570), Server.playerChest.Values.Single().ChestStartTime);
            Assert.Contains("numberOfQuestText: 2", game.Show()); // the battle's mission done, shown from the refresh

            game.Run("click TestFunctionPopup.OnClick_SendSomeMail");
            game.Until(() => Client.playerMail.Count == 1);
            Assert.Equal(Server.playerMail.Keys, Client.playerMail.Keys);

            game.Run("click TestFunctionPopup.OnClick_RevertToStart 0");
            // Reverting clears the chests on both sides, and the card and deck keys still match
            // afterwards.
            game.Until(() => Client.playerChest.Count == 0);
            Assert.Empty(Server.playerChest);
            Assert.Equal(Server.playerCard.Keys, Client.playerCard.Keys);
            Assert.Equal(Server.playerDeck.Keys, Client.playerDeck.Keys);
        }
    }
}
