/// <summary>
/// Extension helpers: GetLevel takes the last decimal digit of ID (1023 gives 3), and Upgrade does
/// nothing.
/// </summary>
public static class Data_BuffConfigUtil
{
    public static int GetID(this Data_BuffConfig data)
    {
        return data.ID;
    }

    public static int GetLevel(this Data_BuffConfig data)
    {
        return data.ID % 10;
    }

    public static void Upgrade(this Data_BuffConfig data)
    {

    }
}
