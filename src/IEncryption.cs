/// <summary>
/// A reversible text cipher keyed by a password, as DESEncryption gives for SecurePlayerPrefs.
/// </summary>
public interface IEncryption
{
	string Encrypt(string plainText, string password);

	bool TryDecrypt(string cipherText, string password, out string plainText);
}
