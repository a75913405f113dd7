/// <summary>
/// Network groups for Network.Instantiate. Seats use groups 0 to 3 and the cowries 5 to 8
/// (CowrieManager), so the spin hand takes 4.
/// </summary>
public enum NetworkGroup
{
    Hand = 4
}
