/*
 * Wraps text into lines of at most width characters and inserts hyphens where a token is too long.
 * Explode splits the text at spaces and tabs and keeps each separator as a token of its own.
 * WordWrap then appends the tokens in order and counts characters since the last newline. It
 * starts a new line when a token would overflow, and cuts longer tokens into hyphenated pieces.
 */
using System;
using System.Text;
using System.Collections.Generic;

//simple c# implementation of Word Wrap algorithm

public class Hyphenation
{
public static string WordWrap(string str, int width)
{
    string[] words = Explode(str, splitChars);

    int curLineLength = 0;
    StringBuilder strBuilder = new StringBuilder();
    for(int i = 0; i < words.Length; i += 1)
    {
        // Tokens alternate between words and single separators; e.g. "a b" arrives as "a", " ",
        // "b".
        string word = words[i];
        // If adding the new word to the current line would be too long, 
        // then put it on a new line (and split it up if it's too long).
        if (curLineLength + word.Length > width)
        {
            // Only move down to a new line if we have text on the current line.
            // Avoids situation where wrapped whitespace causes emptylines in text.
            if (curLineLength > 0)
            {
                // A newline is added only after text already on the line, so a token that
                // overflows at the start of a line stays on that line.
                strBuilder.Append('\n');
                curLineLength = 0;
            }
            
            // If the current word is too long to fit on a line (even on it's own), 
            // then split the word up.
            while (word.Length > width)
            {
				// Each piece holds width-1 characters plus a hyphen; e.g. width 5 and "abcdefgh"
				// give "abcd-" and a newline, then "efgh". Width must be at least 2 for the word
				// to get shorter here.
				strBuilder.Append (word.Substring(0, width-1) + "-");
                word = word.Substring(width-1);
                
                strBuilder.Append('\n');
            }
            
            // Remove leading whitespace from the word, so the new line starts flush to the left.
            word = word.TrimStart(new char[0]);
        }
        strBuilder.Append(word);
        // After a hyphen split, the count holds only the length of the remainder, because the last
        // appended character was a newline.
        curLineLength += word.Length;
    }
    
    return strBuilder.ToString();
}

static char[] splitChars = 
    new char[] {' ', '\t'};

public static string[] Explode(string str, char[] splitChars)
{
    List<string> parts = new List<string>();
    int startIndex = 0;
    while (true)
    {
        // Finds the next space or tab at or after startIndex.
        int index = str.IndexOfAny(splitChars, startIndex);

        if (index == -1)
        {
            // The final token runs to the end of the string. It is empty when the string ends with
            // a separator or is empty.
            parts.Add(str.Substring(startIndex));
            return parts.ToArray();
        }

        string word = str.Substring(startIndex, index-startIndex);
        char nextChar = str.Substring(index, 1)[0];
        // Dashes and the likes should stick to the word occuring before it. Whitespace doesn't have to.
        if (char.IsWhiteSpace(nextChar))
        {
            parts.Add(word);
            // A whitespace separator becomes its own token, so WordWrap can measure and trim it
            // apart from the word.
            parts.Add(nextChar.ToString());
        }
        else
        {
            parts.Add(word + nextChar);
        }

        // Moves past the separator; two separators in a row produce an empty word token between
        // them.
        startIndex = index + 1;
    }
}
}
