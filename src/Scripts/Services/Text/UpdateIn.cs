/**
* The frame message that does a per-frame job.
*/
public enum UpdateIn { Update, LateUpdate }
