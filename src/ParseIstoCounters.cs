/*
 * Declares a class with a static Parse object field and an empty date string.
 */
using System;
using Parse;

public class ParseIstoCounters {
    private static ParseObject parseObject;
    private static string todaysDate = String.Empty;
}
