/*
 * Outcome categories for a word: correct answer, wrong answer, illegal word.
 */
using UnityEngine;

public enum WordState
{
    CORRECT_ANSWER,
    WRONG_ANSWER,
    ILLEGAL_WORD,
}
