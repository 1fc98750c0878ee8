using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The stand-in engine is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // Engine, saved settings, SDK stand-ins and the game's statics start anew
    private static void Reset()
    {
        Engine.Reset();
        // Sets every writable static field in the game's assembly to null, and value-type fields
        // to their default. Singletons such as GameManager.Instance start empty, and leftovers
        // from an earlier test cannot leak in. Const and readonly fields are left out: reflection
        // cannot write a const, and readonly ones keep their first values.
        foreach (FieldInfo field in typeof(GameManager).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
        {
            if (!field.IsInitOnly && !field.IsLiteral)
            {
                field.SetValue(null, null);
            }
        }
        InAppPurchase.paysForTest = false;
        GameCenter.signedIn = false;
        GameCenter.scores.Clear();
        Scenes.Register();
    }

    // A fresh game scene as the example builds it, after a second of frames
    private static GameManager NewGame(Action before = null)
    {
        Reset();
        before?.Invoke();
        Scenes.Game();
        Host.Run(1);
        return GameManager.Instance;
    }

    /// <summary>
    /// Three pickups and three drop-offs finish a level-1 run: the pickup test shows each passenger
    /// fills a third of the bar, and the level-end tests find the end panel open afterwards.
    /// </summary>
    private static GameManager PlayLevel()
    {
        GameManager game = NewGame();
        Host.Command("MenuPanel.ButtonStartGame");
        for (int i = 0; i < 3; i++)
        {
            Host.Command("Level.PassengerGetOn");
            Host.Command("Level.PassengerGetOff");
        }
        return game;
    }

    private static string Output(string command)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Host.Command(command);
        Console.SetOut(console);
        return output.ToString();
    }

    [Fact]
    public void Loading_FillsTheBarBeforeTheGameOpens()
    {
        Reset();
        SceneManager.builders["loading"]();
        LoadingPanel loading = Engine.Components().OfType<LoadingPanel>().Single();
        float bar = -1;
        // The game builder is wrapped so that it reads the loading bar at the moment the scene
        // swaps; a value of 1 proves the bar was full before the game opened.
        SceneManager.builders["game"] = () =>
        {
            bar = loading.progressBar.value;
            Scenes.Game();
        };
        Host.Run(5);
        Assert.NotNull(GameManager.Instance);
        Assert.Equal(1f, bar);
    }

    [Fact]
    public void Menu_ShowsTheLevelAndOpensTheDailyRewardUnlessClaimedToday()
    {
        GameManager game = NewGame(() => GameManager.PlayerLevel = 4);
        Assert.Equal("4", game.menuPanel.levelLabel.text);
        Assert.True(game.dailyLoginPanel.gameObject.activeSelf);

        // Saving today's date under GetDailyGiftDay counts as already claimed today, so the menu
        // shows without the reward panel.
        game = NewGame(() => PlayerPrefs.SetString("GetDailyGiftDay", DateTime.Now.Date.ToShortDateString()));
        Assert.True(game.menuPanel.gameObject.activeSelf);
        Assert.False(game.dailyLoginPanel.gameObject.activeSelf);
    }

    [Fact]
    public void Start_ShowsTheLevelAndOneMarkBetweenEachTwoPassengers()
    {
        GameManager game = NewGame(() => GameManager.PlayerLevel = 11);
        Host.Command("MenuPanel.ButtonStartGame");
        Assert.False(game.menuPanel.gameObject.activeSelf);
        Assert.Equal("11", game.gamePanel.curLevelLabel.text);
        Assert.Equal("12", game.gamePanel.nextLevelLabel.text);
        // Level 11 brings four passengers, and there is one mark fewer than passengers: 4
        // passengers give 3 marks.
        Assert.Equal(4, game.mLevel.passengers.Count);
        Assert.Equal(3, game.gamePanel.progressSpriteAnchor.childCount);

        // A new start replaces the marks of the last one
        Host.Command("GameManager.GameOver false");
        Host.Command("EndPanel.RestartGame");
        Host.Command("MenuPanel.ButtonStartGame");
        Assert.Equal(3, game.gamePanel.progressSpriteAnchor.childCount);
    }

    [Fact]
    public void PickUpAndDropOff_FillTheBarsPayAndCallTheNextPassenger()
    {
        GameManager game = NewGame();
        Host.Command("MenuPanel.ButtonStartGame");
        Host.Command("Level.PassengerGetOn");
        // With three passengers, each pickup fills a third of the bar; the precision of 3 digits
        // allows for float rounding.
        Assert.Equal(1 / 3f, game.gamePanel.levelProgressGet.value, 3);
        Assert.Equal(0f, game.gamePanel.levelProgressOff.value);

        Host.Command("Level.PassengerGetOff");
        Assert.Equal(1 / 3f, game.gamePanel.levelProgressOff.value, 3);
        // The fare goes into the level's mCoin, between 30 and 39. The saved GameManager.Coin
        // stays 0 until the level ends.
        Assert.InRange(game.mCoin, 30, 39);
        Assert.Equal("+" + game.mCoin + "$", game.gamePanel.coinLabel.text);
        Assert.Equal(0, GameManager.Coin);
        Assert.Equal(string.Empty, game.gamePanel.topEmojiLabel.text);
        // The next passenger is called only after waiting 1.5 seconds, and the top emoji label
        // stays empty until then.
        Assert.Contains("NewPassenger", Output("wait 1.5"));
        Assert.NotEqual(string.Empty, game.gamePanel.topEmojiLabel.text);
        Assert.Equal(100, game.gamePanel.centerEmojiAnchor.transform.localPosition.x);

        // The car turned the other way: the prompt takes the other side
        game.mPlayer.transform.localRotation = new Quaternion { y = -0.7071068f, w = 0.7071068f };
        Host.Command("Level.PassengerGetOn");
        Host.Command("Level.PassengerGetOff");
        Assert.Equal(-100, game.gamePanel.centerEmojiAnchor.transform.localPosition.x);
    }

    [Fact]
    public void LevelEnd_SuccessCountsTheCoinsUpAndLevelsUp()
    {
        GameManager game = PlayLevel();
        Assert.False(game.gamePanel.gameObject.activeSelf);
        Assert.Equal("Level 1 completed!", game.endPanel.levelTitleLabel.text);
        Assert.True(game.endPanel.levelTag.activeSelf);
        Assert.True(game.endPanel.videoAdsButton.activeSelf);
        Assert.Equal(game.mCoin.ToString(), game.endPanel.coinGameLabel.text);
        // On success the level's coins are added to the saved total once, and the leaderboard
        // receives the new level, 2, not the coins.
        Assert.Equal(game.mCoin, GameManager.Coin);
        Assert.Equal(2, GameManager.PlayerLevel);
        Assert.Equal(2, GameCenter.scores["YOUR_LEADERBOARD_ID"]);
    }

    [Fact]
    public void LevelEnd_FailureIsUncompletedAndKeepsTheLevel()
    {
        GameManager game = NewGame();
        Host.Command("MenuPanel.ButtonStartGame");
        // GameOver with false ends the run as lost: the level stays at 1, the ad button is hidden
        // and nothing is sent to the leaderboard.
        Host.Command("GameManager.GameOver false");
        Assert.Equal("Sorry!", game.endPanel.titleLabel.text);
        Assert.Equal("Level 1 uncompleted!", game.endPanel.levelTitleLabel.text);
        Assert.False(game.endPanel.levelTag.activeSelf);
        Assert.False(game.endPanel.videoAdsButton.activeSelf);
        Assert.Equal(1, GameManager.PlayerLevel);
        Assert.Empty(GameCenter.scores);
    }

    [Fact]
    public void EndPanel_AdDoublesTheCoinsAndRestartsAfterAMoment()
    {
        GameManager game = PlayLevel();
        Host.Tap("EndPanel.ButtonAds");
        Assert.Equal(2 * game.mCoin, GameManager.Coin);
        // The end panel closes between 0.7 and 0.9 seconds after the tap, and the menu then shows
        // the raised level.
        Host.Run(0.7f);
        Assert.True(game.endPanel.gameObject.activeSelf);
        Host.Run(0.2f);
        Assert.False(game.endPanel.gameObject.activeSelf);
        Assert.True(game.menuPanel.gameObject.activeSelf);
        Assert.Equal("2", game.menuPanel.levelLabel.text);
    }

    [Fact]
    public void EndPanel_RestartGoesBackToTheMenuAfterAnInterstitial()
    {
        GameManager game = PlayLevel();
        // A player without VIP sees an interstitial when restarting from the end panel.
        Assert.Contains("interstitial", Output("EndPanel.RestartGame"));
        Assert.False(game.endPanel.gameObject.activeSelf);
        Assert.True(game.menuPanel.gameObject.activeSelf);
    }

    [Fact]
    public void Pause_ShowsThePausePanelOverTheGame()
    {
        GameManager game = NewGame();
        Host.Command("MenuPanel.ButtonStartGame");
        Host.Command("GamePanel.ButtonPause");
        Assert.True(game.pausePanel.gameObject.activeSelf);
        Assert.True(game.gamePanel.gameObject.activeSelf);
    }

    [Fact]
    public void Settings_ReplaceTheMenu()
    {
        GameManager game = NewGame();
        Host.Command("MenuPanel.ButtonSetting");
        Assert.True(game.settingPanel.gameObject.activeSelf);
        Assert.False(game.menuPanel.gameObject.activeSelf);
    }

    [Fact]
    public void Leaderboard_SignsInAndShowsTheScores()
    {
        PlayLevel();
        Host.Command("EndPanel.RestartGame");
        string output = Output("MenuPanel.ButtonRank");
        Assert.True(GameCenter.signedIn);
        Assert.Contains("YOUR_LEADERBOARD_ID: 2", output);
    }

    [Fact]
    public void Vip_IsUnpaidUnlessATestPaysThenInterstitialsEnd()
    {
        NewGame();
        Assert.Contains("unpaid", Output("MenuPanel.ButtonPurchaseVIP"));
        Assert.Equal(0, PlayerPrefs.GetInt("meltavik_vip", 0));

        InAppPurchase.paysForTest = true;
        Host.Command("MenuPanel.ButtonPurchaseVIP");
        Assert.Equal(1, PlayerPrefs.GetInt("meltavik_vip", 0));
        Assert.DoesNotContain("purchase", Output("MenuPanel.ButtonPurchaseVIP"));
        Assert.DoesNotContain("interstitial", Output("EndPanel.Hide"));
    }

    [Fact]
    public void Garage_ShowsPagesAndSwipesBetweenThem()
    {
        GameManager game = NewGame();
        CharacterPanel garage = game.characterPanel;
        Host.Command("MenuPanel.ButtonCharacter");
        Assert.False(game.menuPanel.gameObject.activeSelf);
        Assert.Equal(new[] { true, false }, garage.scrollDots.Select(d => d.dotTag.activeSelf));
        Assert.Equal("1/8", garage.unLockNumLabel.text);
        Assert.Equal("500", garage.coinCostLabel.text);
        Assert.Equal("car0", garage.selectCarMesh.GetComponent<MeshFilter>().mesh.name);
        // The camera goes to the carport view while the garage is open and back to the game view
        // after closing; only z is compared.
        Assert.Equal(CameraManager.instance.carportView.position.z, CameraManager.instance.transform.position.z);

        // Six coin cars fill one page; the ad cars are on the next
        Host.Command("swipe left");
        // One swipe left moves to the second page: the dots follow, the car anchor slides to x
        // -900, and the bottom buttons are hidden there.
        Assert.Equal(new[] { false, true }, garage.scrollDots.Select(d => d.dotTag.activeSelf));
        Assert.Equal(-900, garage.characterAnchor.localPosition.x);
        Assert.False(garage.bottomButtonAnchor.activeSelf);

        Host.Command("CharacterPanel.ButtonColse");
        Assert.True(game.menuPanel.gameObject.activeSelf);
        Assert.Equal(CameraManager.instance.gameView.position.z, CameraManager.instance.transform.position.z);
    }

    [Fact]
    public void Garage_PriceStepsUpWithEachDrawAndIsFlatOnLaterPages()
    {
        GameManager game = NewGame(() =>
        {
            GameManager.GachaIndex = 3;
            PlayerPrefs.SetInt("Coin", 6000);
        });
        // A seventh coin car makes a second coin page, with five ad cars after it
        for (int i = 8; i < 12; i++)
        {
            Character car = new GameObject("car" + i).AddComponent<Character>();
            car.id = car.name;
            car.IsAdsSell = i > 8;
            game.characterPanel.playerPrefabs.Add(car);
        }
        Host.Command("MenuPanel.ButtonCharacter");
        // At GachaIndex 3 the first page costs 1200. After the index is set to 9, the second page
        // shows a flat 2000, and the first page shows 1200 again on the way back.
        Assert.Equal("1200", game.characterPanel.coinCostLabel.text);
        GameManager.GachaIndex = 9;
        Host.Command("swipe left");
        Assert.Equal("2000", game.characterPanel.coinCostLabel.text);
        Host.Command("swipe right");
        Assert.Equal("1200", game.characterPanel.coinCostLabel.text);

        // Draws on the short second page land only on its one coin car
        Host.Command("swipe left");
        // Three draws at 2000 spend exactly the 6000 coins. Every draw lands on car8, the page's
        // only coin car, so the count rises by just one to 2/12. Three seconds of frames after
        // each draw let it finish.
        for (int i = 0; i < 3; i++)
        {
            Host.Command("CharacterPanel.ButtonRandomCar");
            Host.Run(3);
        }
        Assert.Equal(0, GameManager.Coin);
        Assert.True(DataManager.Instance.IsUnlock("car8"));
        Assert.Equal("2/12", game.characterPanel.unLockNumLabel.text);
    }

    [Fact]
    public void RandomUnlock_ChargesUnlocksAndShowsTheNextPrice()
    {
        GameManager game = NewGame(() => PlayerPrefs.SetInt("Coin", 1000));
        Host.Command("MenuPanel.ButtonCharacter");
        Host.Command("CharacterPanel.ButtonRandomCar");
        // The first draw costs 500 of the 1000 coins. The next price is 800, which is more than
        // the 500 left, so the second draw plays ButtonWrong, charges nothing and leaves
        // GachaIndex at 1.
        Assert.Equal(500, GameManager.Coin);
        Host.Run(3);
        Assert.Equal("2/8", game.characterPanel.unLockNumLabel.text);
        Assert.Equal("800", game.characterPanel.coinCostLabel.text);

        // Too few coins for the next draw: the wrong sound and no charge
        Assert.Contains("ButtonWrong", Output("CharacterPanel.ButtonRandomCar"));
        Assert.Equal(500, GameManager.Coin);
        Assert.Equal(1, GameManager.GachaIndex);
    }

    [Fact]
    public void AdUnlock_UnlocksTheTappedAdCarAfterTheVideo()
    {
        GameManager game = NewGame();
        Host.Command("MenuPanel.ButtonCharacter");
        Host.Command("swipe left");
        // Tapping ad car car6 plays the video and unlocks only that car; its ad lock is hidden,
        // and car7 stays locked.
        Assert.Contains("video", Output("car6.OnClick"));
        Assert.True(DataManager.Instance.IsUnlock("car6"));
        Assert.False(game.characterPanel.characterItems[6].lockAds.activeSelf);
        Assert.Equal("2/8", game.characterPanel.unLockNumLabel.text);
        Assert.False(DataManager.Instance.IsUnlock("car7"));
    }

    [Fact]
    public void ChooseCar_TakesAnOwnedCarOntoThePlayer()
    {
        // The save key Unlock_car3 set to 1 marks car3 as owned before the scene starts.
        GameManager game = NewGame(() => PlayerPrefs.SetInt("Unlock_car3", 1));
        Host.Command("MenuPanel.ButtonCharacter");
        Host.Command("car3.OnClick");
        Assert.Equal("car3", GameManager.mCurrentCharId);
        Assert.Equal("car3", game.characterPanel.selectCarMesh.GetComponent<MeshFilter>().mesh.name);

        // A locked coin car cannot be chosen
        Host.Command("car1.OnClick");
        Assert.Equal("car3", GameManager.mCurrentCharId);

        Host.Command("CharacterPanel.ButtonColse");
        // The choice is carried onto the player only when the garage closes: both its mesh and its
        // material take the car's name.
        Assert.Equal("car3", game.mPlayer.GetComponent<MeshFilter>().mesh.name);
        Assert.Equal("car3", game.mPlayer.GetComponent<MeshRenderer>().material.name);
    }

    [Fact]
    public void GarageAd_PlaysAVideoWithNoReward()
    {
        GameManager game = NewGame();
        Host.Command("MenuPanel.ButtonCharacter");
        // The garage ad button plays a video but pays no coins and unlocks no car.
        Assert.Contains("video", Output("CharacterPanel.ButtonAds"));
        Assert.Equal(0, GameManager.Coin);
        Assert.Equal("1/8", game.characterPanel.unLockNumLabel.text);
    }

    [Fact]
    public void DailyReward_ClaimDoubleAndClose()
    {
        GameManager game = NewGame();
        Host.Command("DailyLoginPanel.ButtonGetDailyGift");
        Assert.Equal(300, GameManager.Coin);
        Assert.False(game.dailyLoginPanel.gameObject.activeSelf);
        // The first claim pays 300 and marks today as claimed, so CheckDailyGift now returns
        // false.
        Assert.False(game.CheckDailyGift());

        Host.Command("DailyLoginPanel.Show");
        Assert.True(game.dailyLoginPanel.dailyIconGet[0].activeSelf);
        Assert.True(game.dailyLoginPanel.dailyIconEffect[1].activeSelf);
        // Reopened, the panel shows day one as taken and day two as next. The double claim adds
        // 1000 and moves GetDailyGiftNum to 2, and closing without a claim pays nothing.
        Host.Command("DailyLoginPanel.ButtonDoubleGetDailyGift");
        Assert.Equal(1300, GameManager.Coin);
        Assert.Equal(2, PlayerPrefs.GetInt("GetDailyGiftNum", 0));

        Host.Command("DailyLoginPanel.Show");
        Host.Command("DailyLoginPanel.ButtonClose");
        Assert.False(game.dailyLoginPanel.gameObject.activeSelf);
        Assert.Equal(1300, GameManager.Coin);
    }

    [Fact]
    public void DailyReward_SeventhDayPaysMostThenTheWeekStartsAgain()
    {
        // A saved count of 6 makes the seventh day current, and it pays 1000.
        GameManager game = NewGame(() => PlayerPrefs.SetInt("GetDailyGiftNum", 6));
        Assert.True(game.dailyLoginPanel.dailyIconEffect[6].activeSelf);
        Host.Command("DailyLoginPanel.ButtonGetDailyGift");
        Assert.Equal(1000, GameManager.Coin);

        Host.Command("DailyLoginPanel.Show");
        // After day seven the week starts again: day one is current, every icon shows as not
        // taken, and the claim pays 300 as on the first day.
        Assert.True(game.dailyLoginPanel.dailyIconEffect[0].activeSelf);
        Assert.All(game.dailyLoginPanel.dailyIconUnGet, icon => Assert.True(icon.activeSelf));
        Host.Command("DailyLoginPanel.ButtonGetDailyGift");
        Assert.Equal(1300, GameManager.Coin);
    }

    [Fact]
    public void GiftPanel_ShowsAndCloses()
    {
        NewGame();
        // The gift panel is found among the scene's components, because the game object has no
        // field for it.
        GiftPackagePanel gift = Engine.Components().OfType<GiftPackagePanel>().Single();
        Host.Command("GiftPackagePanel.Show");
        Assert.True(gift.gameObject.activeSelf);
        Host.Command("GiftPackagePanel.ButtonClose");
        Assert.False(gift.gameObject.activeSelf);
    }
}
