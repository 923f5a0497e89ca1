// Plays the part of the engine's scene files: the MainMenu and Game scenes, built with the real classes.
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static GameSetup;

/// <summary>
/// Scene builders registered with the engine stand-in; objects are woken after a builder returns.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The menu gets a camera, a MainMenu whose Play and Quit buttons are its children, and a
    /// settings panel holding a label and a text field.
    /// </summary>
    public static void BuildMainMenu()
    {
        AddMainCamera();
        var mainMenu = new GameObject("MainMenu").AddComponent<MainMenu>();
        AddButton("Play", mainMenu.PlayGame, mainMenu.transform);
        AddButton("Quit", mainMenu.QuitGame, mainMenu.transform);
        var settingsPanel = new GameObject("SettingsPanel").AddComponent<SettingsPanel>();
        AddText("RoomsLabel", "Additional rooms", settingsPanel.transform);
        var inputObject = new GameObject("RoomsInput");
        inputObject.transform.SetParent(settingsPanel.transform);
        var inputField = inputObject.AddComponent<TMP_InputField>();
        // The field starts with the current value of the static MainMenu.AmountOfAdditionalRooms,
        // which keeps its value when the scene is built again in the same process.
        inputField.text = MainMenu.AmountOfAdditionalRooms.ToString();
        settingsPanel.inputField = inputField;
        // Each lambda drops the string the event passes, because the panel methods are called with
        // no arguments.
        inputField.onValueChanged.AddListener(_ => settingsPanel.ValueChange());
        inputField.onEndEdit.AddListener(_ => settingsPanel.EndEdit());
        inputField.onSelect.AddListener(_ => settingsPanel.Select());
        inputField.onDeselect.AddListener(_ => settingsPanel.Deselect());
    }

    /// <summary>
    /// Builds the player, the camera follow, the HUD, the console, the three overlays and the game
    /// controller, and wires them together by assigning fields directly.
    /// </summary>
    public static void BuildGame(Prefabs prefabs)
    {
        var mainCamera = AddMainCamera();

        var player = new GameObject("Player");
        AddBodyAndSprite(player, "Player", PlayerLayer);
        AddCircle(player, 0.3f, false);
        // VisitedRooms starts at 0 next to the combat and movement stats.
        var playerStats = AddStats(player, (new Health(), 100), (new MovementSpeed(), 5), (new AttackSpeed(), 3),
            (new AttackDamage(), 10), (new ProjectileVelocity(), 10), (new VisitedRooms(), 0));
        var playerController = player.AddComponent<PlayerMainController>();
        var itemController = player.AddComponent<PlayerItemController>();
        var abilityController = player.AddComponent<PlayerAbilityController>();
        var abilitySpawner = player.AddComponent<StandardAbilitySpawner>();
        // Only the dash prefab is given to the ability spawner here.
        abilitySpawner.dashAbility = prefabs.dashAbility;
        abilityController.standardAbilitySpawner = abilitySpawner;
        var attackSpawner = player.AddComponent<StandardAttackSpawner>();
        // These fields are set by name through reflection, so renaming one in
        // StandardAttackSpawner makes Set throw MissingFieldException when the scene is built.
        Set(attackSpawner, "attack", prefabs.basicAttack);
        Set(attackSpawner, "shotgunAttack1", prefabs.shotgunAttack1);
        Set(attackSpawner, "shotgunAttack2", prefabs.shotgunAttack2);
        Set(attackSpawner, "shotgunAttack3", prefabs.shotgunAttack3);
        Set(attackSpawner, "sinCoAttack1", prefabs.sinCoAttack1);
        Set(attackSpawner, "sinCoAttack2", prefabs.sinCoAttack2);
        playerController.entityStats = playerStats;
        playerController.playerItemController = itemController;
        playerController.playerAbilityController = abilityController;
        playerController.attackSpawner = attackSpawner;
        var playerCollision = player.AddComponent<PlayerCollison>();
        playerCollision.playerEntityStats = playerStats;

        var cameraFollow = mainCamera.gameObject.AddComponent<CameraFollowPlayer>();
        cameraFollow.player = player;
        cameraFollow.smoothing = 5f;

        // The score text has no parent; PlayerCollison and GameController both receive this same
        // object.
        var score = AddText("Score", "0");
        var healthBarStats = new GameObject("HealthBarUI").AddComponent<HealthBarStatsUI>();
        healthBarStats.currentHealthText = AddText("HealthText", "", healthBarStats.transform);
        healthBarStats.maxHealthText = AddText("MaxHealthText", "", healthBarStats.transform);
        healthBarStats.healthBar = new GameObject("HealthBar", typeof(RectTransform));
        healthBarStats.healthBar.transform.SetParent(healthBarStats.transform);
        // A RectTransform is requested at creation so that the bar has a size of 116 by 10.
        healthBarStats.healthBar.GetComponent<RectTransform>().sizeDelta = new Vector2(116, 10);
        var statsDisplay = new GameObject("StatsDisplay").AddComponent<StatsDisplayUI>();
        statsDisplay.movementSpeedText = AddText("MovementSpeed", "", statsDisplay.transform);
        statsDisplay.attackDamageText = AddText("AttackDamage", "", statsDisplay.transform);
        statsDisplay.attackSpeedText = AddText("AttackSpeed", "", statsDisplay.transform);
        statsDisplay.projectileVelocityText = AddText("ProjectileVelocity", "", statsDisplay.transform);

        var console = new GameObject("Console");
        // TimedQueue and CommandPromptUI share the Console object, and console lines are added
        // under the ConsoleContent child.
        console.AddComponent<TimedQueue>();
        var commandPrompt = console.AddComponent<CommandPromptUI>();
        commandPrompt.consoleEventContent = new GameObject("ConsoleContent").transform;
        commandPrompt.consoleEventContent.SetParent(console.transform);
        commandPrompt.commandPromptPrefab = prefabs.consoleLine;

        // One ResetGame, holding the health UI, is shared by the pause, game over and victory
        // screens.
        var resetGame = new GameObject("ResetGame").AddComponent<ResetGame>();
        resetGame.healthStats = healthBarStats;

        var pauseMenu = new GameObject("PauseMenu").AddComponent<PauseMenu>();
        pauseMenu.resetGame = resetGame;
        pauseMenu.pauseMenuUI = AddScreen("PauseMenuUI", "Paused", pauseMenu.transform);
        AddButton("Resume", pauseMenu.Resume, pauseMenu.pauseMenuUI.transform);
        AddButton("Menu", pauseMenu.LoadMenu, pauseMenu.pauseMenuUI.transform);
        AddButton("Quit", pauseMenu.QuitGame, pauseMenu.pauseMenuUI.transform);

        var gameOverScreen = new GameObject("GameOverScreen").AddComponent<GameOverScreen>();
        gameOverScreen.resetGame = resetGame;
        gameOverScreen.gameOverUI = AddScreen("GameOverUI", "Game over", gameOverScreen.transform);
        AddButton("Menu", gameOverScreen.LoadMenu, gameOverScreen.gameOverUI.transform);
        AddButton("Quit", gameOverScreen.QuitGame, gameOverScreen.gameOverUI.transform);

        var victoryScreen = new GameObject("VictoryScreen").AddComponent<VictoryScreen>();
        victoryScreen.resetGame = resetGame;
        victoryScreen.victoryUI = AddScreen("VictoryUI", "Victory", victoryScreen.transform);
        AddButton("Menu", victoryScreen.LoadMenu, victoryScreen.victoryUI.transform);
        AddButton("Quit", victoryScreen.QuitGame, victoryScreen.victoryUI.transform);

        // Assigned only after the game over screen exists, since the collision handler points to
        // it.
        playerCollision.score = score;
        playerCollision.healthBarStatsUI = healthBarStats;
        playerCollision.gameOverScreen = gameOverScreen;

        // Start order follows the order of the components: LayoutController before RoomsController.
        var gameControllerObject = new GameObject("GameController");
        var gameController = gameControllerObject.AddComponent<GameController>();
        var layoutController = gameControllerObject.AddComponent<LayoutController>();
        var roomsController = gameControllerObject.AddComponent<RoomsController>();
        // The score text is wired in a second time here, as the high score value.
        gameController.highScoreValue = score;
        gameController.layoutController = layoutController;
        gameController.roomsController = roomsController;
        roomsController.layoutController = layoutController;
        roomsController.roomConfigurations = prefabs.roomConfigurations;
    }

    /// <summary>
    /// The orthographic size of 3.75 is half of RoomHeight (7.5), so the view is exactly one room
    /// tall; the z of -10 puts the camera in front of the sprites at z 0.
    /// </summary>
    private static Camera AddMainCamera()
    {
        var cameraObject = new GameObject("Main Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0f, 0f, -10f);
        var camera = cameraObject.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 3.75f;
        return camera;
    }

    private static TextMeshProUGUI AddText(string name, string text, Transform parent = null)
    {
        var textObject = new GameObject(name);
        // A null parent leaves the text at the scene root.
        textObject.transform.SetParent(parent);
        var textMesh = textObject.AddComponent<TextMeshProUGUI>();
        textMesh.text = text;
        return textMesh;
    }

    private static void AddButton(string name, UnityAction onClick, Transform parent)
    {
        // Each button is named after its label and calls the given method when clicked.
        var buttonObject = new GameObject(name);
        buttonObject.transform.SetParent(parent);
        buttonObject.AddComponent<Button>().onClick.AddListener(onClick);
    }

    /// <summary>
    /// An overlay with a title, hidden until its script opens it.
    /// </summary>
    private static GameObject AddScreen(string name, string title, Transform parent)
    {
        var screen = new GameObject(name);
        screen.transform.SetParent(parent);
        // Every "UI" in the name becomes "Title", for example "GameOverUI" gives "GameOverTitle".
        AddText(name.Replace("UI", "Title"), title, screen.transform);
        // The screen is deactivated after its title is added, so the title stays hidden with it.
        screen.SetActive(false);
        return screen;
    }
}
