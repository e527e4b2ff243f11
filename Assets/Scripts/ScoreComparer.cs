/*
 * Orders HighscoreData objects by Score, highest first, for non-generic sorting: -1 when the first
 * scores higher, 1 when lower, 0 on ties.
 */
using System.Collections;

// Ordena las puntuaciones de mayor a menor.
public class ScoreComparer : IComparer
{
    public int Compare(object obj1, object obj2)
    {
        HighscoreData score1 = (HighscoreData)obj1;
        HighscoreData score2 = (HighscoreData)obj2;

        if (score1.Score > score2.Score)
        {
            return -1;
        }
        else if (score1.Score < score2.Score)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }
}
