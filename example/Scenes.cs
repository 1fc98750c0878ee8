// The host's two scenes, "loading" and "game", built in code in place of Unity's scene files.
// What a scene would hold and the game does not set up itself is a blank placeholder.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public static void Register()
    {
        // Builders are kept by scene name, and Program runs the "loading" one directly.
        SceneManager.builders["loading"] = Loading;
        SceneManager.builders["game"] = Game;
    }

    public static void Loading()
    {
        // Fill gives the loading panel a blank object or component for each unset public field of
        // those types.
        Fill(Obj("LoadingPanel", null).AddComponent<LoadingPanel>());
    }

    public static void Game()
    {
        // Prefabs wait under an inactive holder, out of sight
        Transform prefabs = Obj("prefabs", null).transform;
        // Everything under this holder is inactive in the hierarchy, so Engine.Frame never wakes
        // it and Host never prints it.
        prefabs.gameObject.SetActive(false);
        GameManager manager = Obj("GameManager", null).AddComponent<GameManager>();

        // Putting the panel in the manager's field now means Fill(manager) recurses into this
        // panel instead of making a blank one.
        GamePanel game = manager.gamePanel = Obj("GamePanel", manager.transform).AddComponent<GamePanel>();
        game.progressAddSprite = Obj("progressAddSprite", prefabs);
        game.getMoneyEffectInWorld = Obj("getMoneyEffectInWorld", prefabs);
        game.topEmojiAnchor = Obj("topEmojiAnchor", game.transform);
        // Fill gives a GameObject field only a bare object, so a component wanted on it, such as
        // this TweenScale, must be added here.
        game.topEmojiAnchor.AddComponent<TweenScale>();
        game.centerEmojiAnchor = Obj("centerEmojiAnchor", game.transform);
        game.centerEmojiAnchor.AddComponent<TweenScale>();

        // Six coin cars and two ad cars
        CharacterPanel garage = manager.characterPanel = Obj("CharacterPanel", manager.transform).AddComponent<CharacterPanel>();
        garage.characterItem = Obj("characterItem", prefabs).AddComponent<UICharacterItem>();
        garage.dotItem = Obj("dotItem", prefabs).AddComponent<ScrollDot>();
        garage.selectCarMesh = Model("selectCarMesh", garage.transform);
        garage.playerPrefabs = new List<Character>();
        for (int i = 0; i < 8; i++)
        {
            Character car = Obj("car" + i, prefabs).AddComponent<Character>();
            // The ids run from car0 to car7. Mesh and material take the same name, so the printed
            // car names the one that is fitted.
            car.id = car.name;
            // Only car6 and car7 have i >= 6, so they are the two ad cars.
            car.IsAdsSell = i >= 6;
            car.charMesh = new Mesh { name = car.id };
            car.charMeshShader = new Material { name = car.id };
            garage.playerPrefabs.Add(car);
        }
        manager.mPlayer = Model("mPlayer", null);
        // The player starts with car0's mesh, the car DataManager counts as owned without a saved
        // flag.
        manager.mPlayer.GetComponent<MeshFilter>().mesh = garage.playerPrefabs[0].charMesh;

        DailyLoginPanel daily = manager.dailyLoginPanel = Obj("DailyLoginPanel", manager.transform).AddComponent<DailyLoginPanel>();
        daily.dailyIconUnGet = Icons(daily, "dailyIconUnGet");
        daily.dailyIconGet = Icons(daily, "dailyIconGet");
        daily.dailyIconEffect = Icons(daily, "dailyIconEffect");

        SoundManager sound = Obj("SoundManager", null).AddComponent<SoundManager>();
        // There is one clip per GameSoundType name, in enum order, so SoundManager's
        // clips[(int)type] picks the clip whose name matches.
        sound.clips = Array.ConvertAll(Enum.GetNames(typeof(GameSoundType)), n => new AudioClip { name = n });
        CameraManager camera = Obj("Camera", null).AddComponent<CameraManager>();
        camera.carportView = Obj("carportView", null).transform;
        // CameraManager copies one of these two fixed positions to the camera when it switches
        // view.
        camera.carportView.position = new Vector3(0, 2, -6);
        camera.gameView = Obj("gameView", null).transform;
        camera.gameView.position = new Vector3(0, 12, -10);
        // The gift panel is built inactive, so Engine.Frame wakes it only after something
        // activates it.
        Obj("GiftPackagePanel", null).AddComponent<GiftPackagePanel>().gameObject.SetActive(false);

        // Fill runs after every hand-built field is set. It adds blanks only for fields still null
        // and recurses into each behaviour held, hand-built panels included.
        Fill(manager);
        Fill(sound);
        Fill(camera);
        // The price sits on the gacha button, hidden with it
        garage.coinCostLabel.transform.parent = garage.bottomButtonAnchor.transform;
        // Only the menu is shown at first
        foreach (BasePanel panel in new BasePanel[] { game, manager.endPanel, garage, manager.settingPanel, manager.pausePanel, daily })
        {
            // These panels are deactivated before the first frame, so none of them wakes or starts
            // until it is shown.
            panel.gameObject.SetActive(false);
        }
    }

    // A blank placeholder for each public GameObject or component field left unset, inside its owner
    private static void Fill(Component owner)
    {
        // Only public instance fields are considered; private fields are left as they are.
        foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            Type type = field.FieldType;
            // IsSubclassOf covers Transform and every behaviour type. A field typed exactly
            // Component is not its own subclass, so it is skipped.
            if (type != typeof(GameObject) && !type.IsSubclassOf(typeof(Component)))
            {
                continue;
            }
            object value = field.GetValue(owner);
            // A field that is already set is kept, but it is still recursed into below.
            if (value == null)
            {
                GameObject placeholder = Obj(field.Name, owner.transform);
                // A Transform field takes the placeholder's own transform, which every GameObject
                // already has. Any other component type is added through AddComponent<T>, made
                // generic for the field's type by reflection.
                value = type == typeof(GameObject) ? placeholder
                    : type == typeof(Transform) ? placeholder.transform
                    : typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(placeholder, null);
                field.SetValue(owner, value);
            }
            if (value is MonoBehaviour behaviour)
            {
                Fill(behaviour);
            }
        }
    }

    // Seven blank icons, each with an empty label so that the printout shows which are on
    private static GameObject[] Icons(Component panel, string kind)
    {
        GameObject[] icons = new GameObject[7];
        for (int i = 0; i < icons.Length; i++)
        {
            icons[i] = Obj(kind + (i + 1), panel.transform);
            icons[i].AddComponent<UILabel>();
        }
        return icons;
    }

    private static GameObject Model(string name, Transform parent)
    {
        GameObject model = Obj(name, parent);
        // Model adds both a MeshFilter and a MeshRenderer because Level.UpdatePlayer sets a mesh
        // and a material on mPlayer.
        model.AddComponent<MeshFilter>();
        model.AddComponent<MeshRenderer>();
        return model;
    }

    private static GameObject Obj(string name, Transform parent)
    {
        GameObject obj = new GameObject(name);
        // With a null parent the object sits at the scene root.
        obj.transform.parent = parent;
        return obj;
    }
}
