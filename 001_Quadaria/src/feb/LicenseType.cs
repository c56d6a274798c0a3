namespace feb
{
  /// <summary>
  /// License type an end user has.
  /// </summary>
	public enum LicenseType
	{
		/// <summary>
		/// The implicit values follow declaration order, so new members must be appended at the
		/// end.
		/// </summary>
		lic_not_required,
		lic_free,
		lic_trial,
		lic_student,
		lic_pro,
		lic_developer,
		lic_workshop
	}
}
