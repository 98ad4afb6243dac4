/// <summary>
/// Only STATUS_OK is plain success, but STATUS_NETWORK_ERROR_OPERATION_DEFERRED (5) also counts as
/// success for version-conflict checks, since the data was written locally. STALE_DATA (3) returns
/// usable data, while NO_DATA (4) and OPERATION_FAILED (6) return none. Codes 8 to 13 are unused,
/// and 2000 to 2003 cover write and state-key errors.
/// </summary>
public enum GP_AppStateStatusCodes {

  // The operation was successful.
  STATUS_OK = 0,

  // An error inside the Games client prevented the operation from
  // completing. This error is generally not recoverable by the client.
  // If the problem persists, the user should contact Google for assistance.
  STATUS_INTERNAL_ERROR = 1,

  // A call to the API requires the client be connected, but it is not. When
  // received, the client should begin a reconnect operation and keep trying
  // (with reasonable back-off) until successful before retrying the call.
  STATUS_CLIENT_RECONNECT_REQUIRED = 2,

  // A network error prevented the operation from completing and the data
  // returned is stale. The data has not been saved remotely and the
  // operation should be retried later. The data is usable as-is.
  STATUS_NETWORK_ERROR_STALE_DATA = 3,

  // A network error prevented the operation from completing and the data
  // returned is unavailable. The data has not been saved locally, nor
  // remotely and the operation should be retried later.
  STATUS_NETWORK_ERROR_NO_DATA = 4,

  // A network error occurred, but the data has been successfully written
  // to the local database. The version number returned is accurate,
  // but no attempt was made to save the data remotely. Code that checks for
  // version conflicts should treat this as a success.
  STATUS_NETWORK_ERROR_OPERATION_DEFERRED = 5,

  // A network error prevented the operation from completing and the data
  // was not written.
  STATUS_NETWORK_ERROR_OPERATION_FAILED = 6,

  // An unexpected, fatal error has occurred inside the Games library. This is
  // generally the result of an incorrectly configured application.
  STATUS_DEVELOPER_ERROR = 7,

  // The operation was interrupted and needs to be retried.
  STATUS_INTERRUPTED = 14,

  // The operation timed out. This can happen if the client was unable to
  // connect to the service within a reasonable amount of time, or if the
  // service went down after being successfully connected.
  STATUS_TIMEOUT = 15,

  // A conflicting update request was made with an older version.
  STATUS_WRITE_OUT_OF_DATE_VERSION = 2000,

  // A write request was made for a state that was too large. Each
  // state key has a maximum size that they can handle.
  STATUS_WRITE_SIZE_EXCEEDED = 2001,

  // A request was made with a state key that is outside of the authorized
  // range.
  STATUS_STATE_KEY_NOT_FOUND = 2002,

  // A request was made that would exceed the maximum number of supported
  // keys for this application.
  STATUS_STATE_KEY_LIMIT_EXCEEDED = 2003,
}
