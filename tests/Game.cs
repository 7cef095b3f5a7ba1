using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scenes on the engine stand-in, as a player would.</summary>
static class Game
{
    public static void Load(string level)
    {
        Scenes.Register();
        Application.LoadLevel(level);
        Frames(2);
    }

    public static void Frames(int count, float seconds = 1f / 30f)
    {
        for (int i = 0; i < count; i++) EngineHost.RunFrame(seconds);
    }

    public static GameObject Find(string name)
    {
        foreach (GameObject go in EngineHost.SceneObjects()) if (go.name == name) return go;
        return null;
    }

    public static T Find<T>() where T : Component
    {
        foreach (GameObject go in EngineHost.SceneObjects()) if (go.GetComponent<T>() != null) return go.GetComponent<T>();
        return null;
    }

    public static void Tap(string name)
    {
        Vector3 at = Find(name).transform.position;
        Program.Tap(at.x, at.y);
    }

    public static void Tap(PuzzlePiece piece)
    {
        Program.Tap(piece.transform.position.x, piece.transform.position.y);
    }

    public static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try { action(); }
        finally { Console.SetOut(console); }
        return printed.ToString();
    }

    public static string[] Saved()
    {
        return File.ReadAllLines("PlayerPrefs.txt");
    }

    public static PuzzlePieceCollect[] Slots()
    {
        return Find<GameManager>().CollectionArea.GetComponentsInChildren<PuzzlePieceCollect>();
    }

    /// <summary>The board [column, row], each piece renamed apart so that no line stands.</summary>
    public static PuzzlePiece[,] Board()
    {
        PuzzlePiece[,] board = new PuzzlePiece[7, 7];
        foreach (PuzzlePiece piece in Find<GameManager>().PuzzleArea.GetComponentsInChildren<PuzzlePiece>())
        {
            piece.name = "P" + piece.IndexCol + piece.IndexRow;
            board[piece.IndexCol, piece.IndexRow] = piece;
        }
        return board;
    }

    /// <summary>
    /// Gives (2, 1) and (column, 0) of each column the first slot's type, so that swapping (2, 1)
    /// down into (2, 0) makes a line on row 0.
    /// </summary>
    public static PuzzlePiece[,] Rig(params int[] columns)
    {
        PuzzlePiece[,] board = Board();
        board[2, 1].name = Slots()[0].name;
        foreach (int column in columns) board[column, 0].name = Slots()[0].name;
        return board;
    }

    public static void Swap(PuzzlePiece[,] board)
    {
        Tap(board[2, 1]);
        Tap(board[2, 0]);
    }
}
