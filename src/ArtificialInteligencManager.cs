/*
 * Chooses and starts one move for a CPU seat. FindWhichPlayerToMove reads the throw from
 * RoundManager and the capture flag from BoardManager. GetTargetIndex predicts where each pawn
 * would land on the seat's path from GetWalkThrough, and IsRivalOnCell scores that landing. The
 * best pawn then gets the same points through MoveToStep, so the prediction has to follow the
 * pawn's own stepping.
 */
using UnityEngine;

/// <summary>
/// Moves a CPU seat's pawn for the points just thrown: a capture off the safe cells first, then a
/// pawn reaching the centre, then the pawn furthest along its path.
/// </summary>
public class ArtificialInteligencManager : MonoBehaviour
{

    #region Private Variable

    /// <summary>
    /// Cells where no capture is scored, since IsRivalOnCell treats them as holding no rival.
    /// </summary>
    private string[] safeCells = new string[] { "13", "31", "35", "53", "33" };
    private static ArtificialInteligencManager instance;

    #endregion

    #region Monobehavior Methods

    void Awake()
    {
        // The last component to wake becomes Instance, which is null before any Awake.
        instance = this;
    }

    #endregion

    #region Public Events

    public void FindWhichPlayerToMove(string pTag)
    {
        BoardManager boardManager = BoardManager.Instance;
        int points = RoundManager.Instance.Points;
        PawnScript bestPawn = null;
        int bestScore = -1;
        GameObject[] objectWithTag = GameObject.FindGameObjectsWithTag(pTag);
        for (int i = 0; i < objectWithTag.Length; i++)
        {
            PawnScript pawn = objectWithTag[i].GetComponent<PawnScript>();
            int[] walkThrough = GetWalkThrough(pTag);
            // A pawn on the last index is in the centre and has no move left.
            if (pawn == null || pawn.cellIndex == walkThrough.Length - 1)
            {
                continue;
            }
            // The board is keyed by cell name, so the path's int becomes a string such as "53".
            string targetCell = "" + walkThrough[GetTargetIndex(walkThrough, pawn.cellIndex, points, boardManager.GetCracking(pTag))];
            // Captures weigh 200 and the centre 100, above any cell index (at most 23).
            int score = pawn.cellIndex;
            if (IsRivalOnCell(boardManager.GetBoard[targetCell], pTag))
            {
                score += 200;
            }
            else if (targetCell == "33")
            {
                score += 100;
            }
            // A strict comparison keeps the first of equal scores, in FindGameObjectsWithTag's
            // order. Example: pawns at 3 and 10 with no capture and no centre score 3 and 10, so
            // the pawn at 10 moves.
            if (score > bestScore)
            {
                bestScore = score;
                bestPawn = pawn;
            }
        }
        if (bestPawn != null)
        {
            bestPawn.MoveToStep(points);
        }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// The same steps as PawnScript.Move: past the end it turns back to index 16, and without a
    /// capture it wraps to the start after index 15.
    /// </summary>
    private int GetTargetIndex(int[] walkThrough, int cellIndex, int points, bool isCrack)
    {
        int targetIndex = cellIndex + points;
        int innerWrongMoveIndex = 16, outerWrongMoveIndex = 0;
        int movingIndex = 0;
        // With a 24-cell path, going from 20 with 4 points and a capture gives 21, 22, 16, 17, so
        // the result is 17. Going from 14 with 3 points and no capture gives 15, 0, 1, so the
        // result is 1.
        for (int i = cellIndex; i < targetIndex; i++)
        {
            if (targetIndex >= walkThrough.Length && i >= (walkThrough.Length - 2))
            {
                movingIndex = innerWrongMoveIndex++;
            }
            else if (i >= 15 && !isCrack)
            {
                movingIndex = outerWrongMoveIndex++;
            }
            else
            {
                movingIndex = i + 1;
            }
        }
        return movingIndex;
    }

    private bool IsRivalOnCell(GameObject cell, string pTag)
    {
        if (System.Array.IndexOf(safeCells, cell.name) >= 0)
        {
            return false;
        }
        foreach (Transform child in cell.transform)
        {
            // A pawn of any other tag counts as a rival.
            if (child.GetComponent<PawnScript>() != null && !child.CompareTag(pTag))
            {
                return true;
            }
        }
        return false;
    }

    private int[] GetWalkThrough(string pTag)
    {
        if (pTag == "playerTwo")
        {
            return BoardManager.Instance.GetPlayerTwoWalkThrough;
        }
        else if (pTag == "playerThree")
        {
            return BoardManager.Instance.GetPlayerThreeWalkThrough;
        }
        else if (pTag == "playerFour")
        {
            return BoardManager.Instance.GetPlayerFourWalkThrough;
        }
        // Any other tag, player one's included, gets player one's path.
        return BoardManager.Instance.GetPlayerOneWalkThrough;
    }

    #endregion

    #region Public Variables

    public static ArtificialInteligencManager Instance
    {
        get
        {
            return instance;
        }
    }

    #endregion

}
