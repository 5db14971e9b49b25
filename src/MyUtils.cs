/*
 * Holds two stateless helpers: a point-in-rectangle test and a calendar-day comparison.
 */
using UnityEngine;
using System;

public static class MyUtils {
  public static bool PointIsInRect2D(Vector2 point, Rect rect) {
    // The inequalities are strict, so a point lying on any edge counts as outside.
    if (point.x > rect.x && point.x < (rect.x + rect.width) && point.y > rect.y && point.y < (rect.y + rect.height)) {
      return true;
    }

    return false;
  }

  public static bool DaysAreDifferent(DateTime d, DateTime d2) {
    // Compares only year, month and day, so 23:59 and 00:01 on the next day differ.
    if (d2.Year != d.Year ||
        d2.Month != d.Month ||
        d2.Day != d.Day) {
      return true;
    }

    return false;
  }
}
