// Stand-in for the in-app billing service, which is not rebuilt here: there is no store, so every
// purchase is answered unpaid. Only a test's own call may set paid.
public static class Billing
{
    public static bool paid;

    public static bool Purchase(string productId) => paid;
}
