/**
* Which advertisement block the app shows: for guests, logged-in free users or premium users.
*/
public enum AdvertisementType { guest, user, premium }
