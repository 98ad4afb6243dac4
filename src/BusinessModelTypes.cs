/// <summary>
/// PREMIUM is 0, so an unset field defaults to the premium model.
/// </summary>
public enum BusinessModelTypes
{
  PREMIUM = 0, //Premium business model
  FREEMIUM = 1, //Freemium business model
}
