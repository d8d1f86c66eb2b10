// The host's part: builds each scene in code, with every object, tag, box and Inspector field that
// the scene files would hold. The field runs from -10 to 10 across (Blue's half on the left, Red's
// on the right) and from -5 to 5 up.
using TMPro;
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        foreach (string menu in new[] { "MainMenu", "Settings", "Credits" })
        {
            Engine.scenes[menu] = () => Canvas();
        }
        Engine.scenes["GamePlay"] = GamePlay;
    }

    static GameObject Canvas()
    {
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Buttons>();
        return canvas;
    }

    static TMP_Text Text(GameObject canvas, string name)
    {
        GameObject text = new GameObject(name);
        text.transform.SetParent(canvas.transform);
        return text.AddComponent<TMP_Text>();
    }

    static GameObject Box(string name, string tag, float x, float y, float width, float height)
    {
        GameObject box = new GameObject(name) { tag = tag };
        box.transform.position = new Vector3(x, y, 0);
        box.AddComponent<Collider2D>().size = new Vector2(width, height);
        return box;
    }

    static void GamePlay()
    {
        GameObject canvas = Canvas();
        foreach (string name in new[] { "BlueScore", "RedScore", "BlueCounter", "RedCounter" })
        {
            Text(canvas, name);
        }
        TMP_Text timeText = Text(canvas, "TimeText");

        GameObject blueSide = Box("Blue Side", "BlueSide", -5, 0, 10, 10);
        blueSide.AddComponent<TrashCounter>();
        GameObject redSide = Box("Red Side", "RedSide", 5, 0, 10, 10);
        redSide.AddComponent<TrashCounter>();
        Box("Top Wall", "Border", 0, 5.5f, 22, 1);
        Box("Bottom Wall", "Border", 0, -5.5f, 22, 1);
        Box("Left Wall", "Side Border", -10.5f, 0, 1, 12);
        Box("Right Wall", "Side Border", 10.5f, 0, 1, 12);

        // The Timer updates before the players, so a restart key's timeScale 1 outlasts its round end.
        Timer timer = new GameObject("Timer").AddComponent<Timer>();
        timer.timeLeftTxt = timeText;
        timer.redSide = redSide;
        timer.blueSide = blueSide;

        GameObject bluePlayer = Player("Blue Player", -5);
        GameObject redPlayer = Player("Red Player", 5);

        GameObject bearObject = Box("Bear", "Bear", 0, -4, 1, 1);
        bearObject.AddComponent<Rigidbody2D>();
        bearObject.AddComponent<SpriteRenderer>();
        Bear bear = bearObject.AddComponent<Bear>();
        bear.redPlayer = redPlayer;
        bear.bluePlayer = bluePlayer;
        bear.redSide = redSide;
        bear.blueSide = blueSide;
        bear.bearChargeSound = bearObject.AddComponent<AudioSource>();
        bear.bearSniffSound = bearObject.AddComponent<AudioSource>();

        foreach ((string name, float x, float y) in new[] { ("Trash 1", -7f, 2f), ("Trash 2", -3f, -2f), ("Trash 3", 7f, 2f), ("Trash 4", 3f, -2f) })
        {
            GameObject item = Box(name, "Trash", x, y, 0.5f, 0.5f);
            item.AddComponent<Rigidbody2D>();
            item.AddComponent<Trash>().hitSound = item.AddComponent<AudioSource>();
        }
        // The mace straddles the middle line, so both sides count it and the counts start equal.
        GameObject mace = Box("Bear Mace", "Trash", 0, 3, 0.5f, 0.5f);
        mace.AddComponent<Rigidbody2D>();
        mace.AddComponent<BearMace>();
    }

    static GameObject Player(string name, float x)
    {
        GameObject player = Box(name, "Player", x, 0, 1, 1);
        player.AddComponent<Rigidbody2D>();
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        // The face sits in front, so a held item still overlaps its holder.
        movement.face = new GameObject("Face");
        movement.face.transform.position = new Vector3(x, -0.5f, 0);
        movement.face.transform.SetParent(player.transform);
        movement.front = new Sprite { name = "front" };
        movement.right = new Sprite { name = "right" };
        movement.left = new Sprite { name = "left" };
        movement.back = new Sprite { name = "back" };
        player.AddComponent<SpriteRenderer>().sprite = movement.front;
        movement.throwSound = player.AddComponent<AudioSource>();
        return player;
    }
}
