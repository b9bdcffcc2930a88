namespace Diarium;

/// <summary>
/// What E2EEPasswordDialog hands back: the chosen mode and, for CBCHMAC, the password (and its
/// repetition when the mode is being set up).
/// </summary>
sealed class E2EEPasswordResult
{
	public SyncEncryptionMode Mode { get; set; }
	public string? Password { get; set; }
	public string? ConfirmPassword { get; set; }
}
