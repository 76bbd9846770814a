/**
* Login state of the app user: not logged in (authenticating), free user or premium user.
*/
public enum SubscriptionType { authenticating, freeUser, premiumUser }
