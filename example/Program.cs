using UnityEngine;

public static class Program
{
    public static void Main()
    {
        PlayerLoop.Step(1 / 30f);
    }
}
