/*
 * Drives the code lock, the sliding blocks and the labyrinth as a player would: each builder puts
 * a puzzle together from Scenes boxes, a second camera from View and fields set on its script,
 * then runs a tenth of a second. A plain Click with the player's camera enters a puzzle. Inside,
 * ClickAt and Drag project world points through the puzzle's camera to pixels, so the pointer
 * lands where that camera sees the target. Assertions read the open flag, the subtitles and which
 * camera is enabled.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The code lock, the sliding blocks and the labyrinth, each from the click that opens it.</summary>
public class PuzzleTests : Game
{
    /// <summary>
    /// A camera for a puzzle's close view. In the Camera projection a zero rotation looks along +z,
    /// so the code and block views face their boxes from a smaller z, and an x rotation of 90 turns
    /// the maze view straight down.
    /// </summary>
    static Camera View(string name, Vector3 at, Vector3 euler)
    {
        var view = new GameObject(name).AddComponent<Camera>();
        view.transform.position = at;
        view.transform.eulerAngles = euler;
        return view;
    }

    static CodeOpener CodeLock(Camera eye)
    {
        var box = Scenes.Box("boite", new Vector3(0, 1.8f, 1.2f), new Vector3(0.4f, 0.4f, 0.4f));
        var code = box.AddComponent<CodeOpener>();
        code.player = eye.GetComponent<MouseLook>().player.GetComponent<PlayerMovement>();
        code.playerCamera = eye;
        code.localCamera = View("vue du code", new Vector3(0, 1.8f, 0.6f), Vector3.zero);
        code.toAnimate = box.AddComponent<Animator>();
        // The three digits sit at x -0.1, 0 and 0.1 in the box's plane. Seen from the code camera
        // at (0, 1.8, 0.6), the first projects to about (313, 300) pixels: 0.1 / (0.6 × tan 30° ×
        // 800/600) ≈ 0.217, and (1 − 0.217) / 2 × 800 ≈ 313.
        code.letters = new[] { -0.1f, 0, 0.1f }.Select(x =>
        {
            var digit = Scenes.Box("chiffre", new Vector3(x, 1.8f, 1.2f), new Vector3(0.08f, 0.08f, 0.08f)).AddComponent<TextMesh>();
            digit.text = "0";
            return digit;
        }).ToArray();
        // With the code 102, one click on the first digit and two on the last enter it, while the
        // middle digit stays at 0.
        code.correctCode = "102";
        code.box_name = "la boîte";
        Run(0.1f);
        return code;
    }

    [Fact]
    public void The_right_code_opens_the_box_and_gives_the_view_back()
    {
        var eye = Room(new Vector3(0, 1, 0));
        var code = CodeLock(eye);
        Click();
        Assert.True(code.localCamera.enabled);
        Assert.False(eye.enabled);
        Assert.Equal("Un cadenas à code sur la boîte.", Said());

        ClickAt(code.localCamera, code.letters[0].transform.position);
        for (int i = 0; i < 2; i++) ClickAt(code.localCamera, code.letters[2].transform.position);
        Assert.True(code.toAnimate.GetBool("open"));
        Assert.Equal("Le code était bon : la boîte s'ouvre.", Said());
        Assert.True(eye.enabled);
        Assert.True(Find<PlayerMovement>().getCanMove());

        Click();
        Assert.False(code.localCamera.enabled);
    }

    [Fact]
    public void A_wrong_code_stays_shut_the_hint_waits_its_tenth_second_and_a_movement_axis_leaves_the_code_view()
    {
        var eye = Room(new Vector3(0, 1, 0));
        var code = CodeLock(eye);
        Click();
        for (int i = 0; i < 11; i++) ClickAt(code.localCamera, code.letters[0].transform.position);
        // Eleven clicks on one digit must read 1, so each click adds one and the digit wraps after
        // 9: 11 mod 10 = 1.
        Assert.Equal("1", code.letters[0].text);
        Assert.False(code.toAnimate.GetBool("open"));

        // The hint waits for the tenth second and speaks once: after its Silence and line, quiet.
        Run(10);
        Assert.StartsWith("Le code de la boîte", Said());
        Run(2);
        Assert.DoesNotContain(Find<AudioManager>().sounds, s => s.source.isPlaying);

        Input.axes["Horizontal"] = 1;
        Run(0.1f);
        Assert.False(code.localCamera.enabled);
        Assert.True(eye.enabled);
    }

    static Piece Block(string name, int x, int y, int size, bool horizontal)
    {
        var piece = new GameObject(name).AddComponent<Piece>();
        piece.gameObject.AddComponent<BoxCollider>();
        // The collider keeps its default unit size, so at a scale of 0.1 the piece is a tenth of a
        // unit across, the same value given to echelle.
        piece.transform.localScale = Vector3.one * 0.1f;
        piece.positionX = x;
        piece.positionY = y;
        piece.size = size;
        piece.Horizontal = horizontal;
        piece.Vertical = !horizontal;
        return piece;
    }

    /// <summary>A board of 4 by 3 slots: the win piece on row 0, a block of two standing in its way on column 2.</summary>
    static PushGameScript Board(Camera eye)
    {
        var board = new GameObject("blocs");
        board.transform.position = new Vector3(0, 1.8f, 1.2f);
        board.transform.localScale = Vector3.one * 0.1f;
        board.AddComponent<BoxCollider>();
        var game = board.AddComponent<PushGameScript>();
        game.WinPiece = Block("gagnante", 0, 0, 1, true);
        // The block of size 2 stands upright at column 2 from row 0, covering rows 0 and 1 and so
        // cutting the win piece's row; raised by one it covers rows 1 and 2, which frees row 0.
        game.listOfPieces = new[] { game.WinPiece.gameObject, Block("bloc", 2, 0, 2, false).gameObject };
        game.BottomLeftPosition = new GameObject("coin").transform;
        game.player = Find<PlayerMovement>();
        game.playerCamera = eye;
        game.gameCamera = View("vue des blocs", new Vector3(0, 1.8f, 0.7f), Vector3.zero);
        game.nbSlotsX = 4;
        game.nbSlotsY = 3;
        game.echelle = 0.1f;
        game.deltaMove = 2;
        game.sensitivity = 2;
        game.toAnimate = board.AddComponent<Animator>();
        Run(0.1f);
        return game;
    }

    /// <summary>Presses on a piece, moves the mouse by the step every frame for so long, and lets go.</summary>
    static void Drag(Camera camera, Piece piece, float dx, float dy, float seconds)
    {
        ClickAt(camera, piece.transform.position);
        Input.held.Add("mouse 0");
        Run(1 / 60f);
        // The step is added once per 1/60 s frame, so a one-second drag at 5 makes about 60 steps,
        // some 300 pixels in all.
        for (float t = 0; t < seconds; t += 1 / 60f)
        {
            Input.pointer += new Vector3(dx, dy, 0);
            Run(1 / 60f);
        }
        Input.held.Remove("mouse 0");
        Run(1 / 60f);
    }

    [Fact]
    public void Pieces_slide_unless_a_piece_fills_the_next_slot_snap_on_release_and_the_win_piece_at_the_last_column_opens_the_door()
    {
        var eye = Room(new Vector3(0, 1, 0));
        var game = Board(eye);
        var block = game.listOfPieces[1].GetComponent<Piece>();
        Click();
        Assert.True(game.gameCamera.enabled);

        // The probe ahead meets the dragged piece itself once it covers most of the next slot, so
        // each drag moves a piece one slot.
        Drag(game.gameCamera, game.WinPiece, 5, 0, 1);
        Assert.Equal(1, game.WinPiece.positionX);
        Drag(game.gameCamera, game.WinPiece, 5, 0, 1);
        // The block on column 2 stops the second drag, so the win piece stays at 1 and the board
        // stays shut.
        Assert.Equal(1, game.WinPiece.positionX);
        Assert.False(game.toAnimate.GetBool("open"));

        Drag(game.gameCamera, block, 0, 5, 1);
        Assert.Equal(1, block.positionY);
        Drag(game.gameCamera, game.WinPiece, 5, 0, 1);
        Drag(game.gameCamera, game.WinPiece, 5, 0, 1);
        Assert.Equal(3, game.WinPiece.positionX);
        Assert.True(game.toAnimate.GetBool("open"));
        Assert.Equal("Le passage est libre !", Said());
        Assert.True(eye.enabled);

        Click();
        Assert.False(game.gameCamera.enabled);
    }

    static GameObject Tile(string name, float x, float z, Vector3 size)
    {
        var tile = Scenes.Box(name, new Vector3(x, 1.8f, z), size);
        tile.layer = 10;
        return tile;
    }

    /// <summary>A row of three tiles seen from above, the puck on the first, a green square on the second and a wall past the third.</summary>
    static Labyrinthe Maze(Camera eye)
    {
        var box = Scenes.Box("labyrinthe", new Vector3(0, 1.8f, 1.5f), new Vector3(1.4f, 0.2f, 1.2f));
        var maze = box.AddComponent<Labyrinthe>();
        maze.nb_Triggers = 1;
        maze.player = Find<PlayerMovement>();
        maze.playerInventory = Find<Inventory>();
        maze.playerCamera = eye;
        maze.localCamera = View("vue du labyrinthe", new Vector3(0, 3, 1.5f), new Vector3(90, 0, 0));
        maze.toAnimate = box.AddComponent<Animator>();
        // The three tiles are 0.4 wide at x -0.4, 0 and 0.4, so together they span -0.6 to 0.6,
        // and the wall built below fills 0.60 to 0.64, just past the third.
        maze.piecesManquantes = new[] { -0.4f, 0, 0.4f }.Select(x => Tile("case", x, 1.5f, new Vector3(0.4f, 0.05f, 0.4f))).ToArray();
        maze.Right = Tile("droite", 0.8f, 1.5f, Vector3.one * 0.1f);
        maze.Left = Tile("gauche", -0.8f, 1.5f, Vector3.one * 0.1f);
        Scenes.Box("mur", new Vector3(0.62f, 1.8f, 1.5f), new Vector3(0.04f, 0.1f, 0.4f));

        var puck = Tile("palet", -0.4f, 1.5f, new Vector3(0.2f, 0.05f, 0.2f));
        puck.tag = "Player";
        maze.Palet = puck.AddComponent<PaletController>();
        maze.Palet.L = maze;
        maze.Palet.speed = 0.02f;
        maze.Palet.checkDistance = 0.05f;
        maze.Palet.colChecker = new GameObject("devant").transform;
        maze.Palet.colChecker.parent = puck.transform;
        // The probe sits 0.15 ahead along the puck's local z; with the puck 0.1 from centre to
        // edge, that puts it 0.05 beyond the edge, the checkDistance set above.
        maze.Palet.colChecker.localPosition = new Vector3(0, 0, 0.15f);

        var green = Scenes.Box("case verte", new Vector3(0, 1.8f, 1.5f), Vector3.one * 0.1f);
        green.GetComponent<BoxCollider>().isTrigger = true;
        green.AddComponent<Renderer>();
        green.AddComponent<GreenSquare>().L = maze;
        Run(0.1f);
        return maze;
    }

    [Fact]
    public void The_labyrinth_takes_its_pieces_then_the_puck_lights_every_green_square_and_it_opens()
    {
        var eye = Room(new Vector3(0, 1, 0));
        var maze = Maze(eye);
        Give("piece1b", "piece2", "piece3b");
        Click();
        // With all three names in the inventory, the first click must restore every tile and spend
        // piece2, yet not enter the view; entering takes a second click.
        Assert.All(maze.piecesManquantes, piece => Assert.True(piece.activeSelf));
        Assert.False(Find<Inventory>().has("piece2"));
        Assert.False(maze.localCamera.enabled);

        Click();
        Assert.True(maze.localCamera.enabled);
        Assert.Equal("Les flèches font glisser le palet.", Said());
        ClickAt(maze.localCamera, maze.Right.transform.position);
        // One second after the Right arrow is clicked, the puck must have reached the green square
        // at x 0 and lit it, and with nb_Triggers at 1 that solves the maze.
        Run(1);
        Assert.True(Find<GreenSquare>().activated);
        Assert.True(maze.toAnimate.GetBool("open"));
        Assert.Equal("Le labyrinthe est résolu !", Said());
        Assert.True(eye.enabled);

        Click();
        Assert.NotEqual("Le labyrinthe est résolu !", Said());
    }

    [Fact]
    public void A_labyrinth_missing_pieces_stays_shut_a_tile_under_the_puck_does_not_turn_and_the_puck_runs_to_the_wall()
    {
        var eye = Room(new Vector3(0, 1, 0));
        var maze = Maze(eye);
        Give("piece2");
        Click();
        Click();
        Assert.Equal(new[] { false, true, false }, maze.piecesManquantes.Select(p => p.activeSelf));
        Assert.False(maze.localCamera.enabled);

        Give("piece1b", "piece3b");
        Click();
        Click();
        // The first tile spans -0.6 to -0.2 and the puck -0.5 to -0.3, so x -0.25 lands on the
        // puck's tile beside the puck, and that tile must not turn. x 0.25 falls on the third
        // tile, which spans 0.2 to 0.6 and must turn by 90.
        ClickAt(maze.localCamera, new Vector3(-0.25f, 1.8f, 1.5f));
        Assert.Equal(0, maze.piecesManquantes[0].transform.eulerAngles.y);
        ClickAt(maze.localCamera, new Vector3(0.25f, 1.8f, 1.5f));
        Assert.Equal(90, maze.piecesManquantes[2].transform.eulerAngles.y, 1);

        // With a square still to find, the puck runs on to the wall, deaf to the arrows meanwhile.
        maze.nb_Triggers = 2;
        ClickAt(maze.localCamera, maze.Right.transform.position);
        ClickAt(maze.localCamera, maze.Left.transform.position);
        Run(1);
        // A precision of 1 accepts any x from 0.35 to 0.45 around the third tile's centre, short
        // of the wall that begins at 0.60.
        Assert.Equal(0.4f, maze.Palet.transform.position.x, 1);
        Assert.True(maze.localCamera.enabled);
    }
}
