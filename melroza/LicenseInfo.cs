namespace melroza
{
	using System;
	using System.IO;
	using System.Reflection;
	using SelmeVia;

	/// <summary>
	///  @class LicenseInfo
	///  @descr Class with methods to work with the CalleRex license.
	/// </summary>
	public class LicenseInfo
	{
		#region constants and properties

		/// <summary>
		///  @const TrialPeriodInDays Количество дней для пробного периода лицензии
		/// </summary>
		public const int TrialPeriodInDays = 60;

		/// <summary>
		///  @const RemainingDaysInvalid  liccense trial days invalid value
		/// </summary>
		public const int RemainingDaysInvalid = Int32.MinValue;

		/// <summary>
		///  @const RemainingDaysInFuture  liccense trial days are in future value
		/// </summary>
		public const int RemainingDaysInFuture = Int32.MinValue + 1;

		/// <summary>
		///  @const TrialFileName Имя пробной лицензии
		/// </summary>
		public const string TrialFileName = "CalleRex.srtf";

		/// <summary>
		///  @const LicenseFileName Имя лицензии
		/// </summary>
		public const string LicenseFileName = "CalleRex.srlf";

		/// <summary>
		///  @const TrialLicense ключ id для auth.ini описывающий триальную лицензию
		/// </summary>
		public const string TrialLicense = "TrialLicense";

		/// <summary>
		///  @const ApplicationID Имя приложения для загрузки лицензии
		/// </summary>
		public const string ApplicationID = "CalleRex";

		#endregion

		#region local variables

		private static HwidLicenseInfoCalleRex	_License				= null;
		private static LicenseMode					_LicenseMode;
		private static int							_RemainingTrialDays;
		private static DateTime						_TrialStartDate;

		#endregion

		#region public properties

		/// <summary>
		///  @property _LicenseMode Место, где была считана информация о лицензии
		/// </summary>
		public static LicenseMode LicenseMode
		{
			get { return _LicenseMode; }
		}

		/// <summary>
		///  @property TrialRemainingDayCount количество дней триального периода
		/// </summary>
		public static int TrialRemainingDayCount
		{
			get { return _RemainingTrialDays; }
		}

		/// <summary>
		///  @property TrialStartDate дата начала триального периода
		/// </summary>
		public static DateTime TrialStartDate
		{
			get { return _TrialStartDate; }
		}

		#endregion

		#region local properties

		/// <summary>
		///  @property codeBaseInfo Информация об исполняющей сборке
		/// </summary>
		static FileInfo codeBaseInfo
		{
			get
			{
				return new FileInfo(Assembly.GetExecutingAssembly().Location);
			}
		}

		#endregion

		#region public methods

		/// <summary>
		///  @method Load Считывает информацию о лицензии
		/// </summary>
		public static void Load()
		{
			_LicenseMode = LicenseMode.LicenseDamaged;
			_RemainingTrialDays = RemainingDaysInvalid;
			
			_License = new HwidLicenseInfoCalleRex();
			
			string LicenseFile	= Path.Combine(codeBaseInfo.DirectoryName, LicenseFileName);
			
			if (File.Exists(LicenseFile))
			{
				try 
				{
					_License.Load(LicenseFile);

					// Мы вычисляем 72 часовую лицензию. Скажем так, резервирование :)
					if(	_License.Is72HoursLicense && 
						DateTime.Today >= _License.ExpirDate72Hours)
					{
						_LicenseMode = LicenseMode.TrialExpired;
					}
					else
					{
						_LicenseMode = LicenseMode.Registered;
					}
				} 
				catch 
				{
					_LicenseMode = LicenseMode.LicenseDamaged;
				}
			}

			if(_LicenseMode != LicenseMode.Registered)
			{
				LicenseFile	= Path.Combine(codeBaseInfo.DirectoryName, TrialFileName);

				if (File.Exists(LicenseFile))
				{
					try 
					{
						_LicenseMode = LicenseMode.LicenseDamaged;

						string s;
						using (StreamReader readStream	= new StreamReader(LicenseFile))
						{
							s = readStream.ReadToEnd();
						}

						foreach (string l in s.Split('\n'))
						{
							string temp= l.Trim();

							if(temp.Equals("")) continue;

							int iPos = temp.IndexOf('=');

							if(iPos < 0) continue;

							string[] a=temp.Split('=');

							if(a.Length < 2) continue;

							switch(a[0].Trim())
							{
								case TrialLicense:	
								{
									HwidLicenseInfoCalleRex license = new HwidLicenseInfoCalleRex();
									license.HardwareID = HardwareID.Get(
										ApplicationID, 
										true,	//aUseNetworkIdentifiers
										false,	//aUseLogicalIdentifiers
										false,	//aTreatVirtualMachineAsPhysic
										false	//aWriteDebugInformation
										);
									_TrialStartDate = license.DecodeTrialStartDate(a[1].Trim());
									_RemainingTrialDays			= GetTrialRemainingDayCount(_TrialStartDate);
									_LicenseMode			= LicenseMode.Trial;
									break;
								}
								default:
									break;
							}
						}
					} 
					catch 
					{
						_LicenseMode = LicenseMode.LicenseDamaged;
					}

					if(_LicenseMode == LicenseMode.Trial)
					{
						if(_RemainingTrialDays == RemainingDaysInvalid)
						{
							_LicenseMode = LicenseMode.LicenseDamaged;
						}
						else if(_RemainingTrialDays == RemainingDaysInFuture)
						{
							_LicenseMode = LicenseMode.TrialInFuture;
						}
						else if(_RemainingTrialDays <= 0)
						{
							_LicenseMode = LicenseMode.TrialExpired;
						}
					}
				}
			}
		}

		/// <summary>
		///  @method GetTrialRemainingDayCount Определяет количество оставшихся дней пробной лицензии
		///  @arg aDate дата активации пробной лицензии
		///  @rett return количество дней в пробной лицензии
		/// </summary>
		static int GetTrialRemainingDayCount(DateTime aDate)
		{
			int iDayCount = (aDate.AddDays(LicenseInfo.TrialPeriodInDays) - DateTime.Today).Days;

			if(iDayCount > LicenseInfo.TrialPeriodInDays) iDayCount = RemainingDaysInFuture;
			
			return iDayCount;
		}

		/// <summary>
		///  @method IsLicensed Метод проверки канала коннекта
		///  @arg aChannel Емитируемый канал
		///  @return True если проверка пройдена, False в противном случае
		/// </summary>
		public static bool IsLicensed(short aChannel)
		{
			LicensedItem LI;

			switch(aChannel)
			{
				case 2:
					LI = LicensedItem.EmulatorScout;
					break;
				default:
					LI = LicensedItem.EmulatorSerial;
					break;
			}

			return IsLicensed(LI);
		}

		/// <summary>
		///  @method IsLicensed Метод проверки запуска функциональности программы
		///  @arg aType Пункт функциональности программы
		///  @return True если проверка пройдена, False в противном случае
		/// </summary>
		public static bool IsLicensed(LicensedItem aType)
		{
			switch(_LicenseMode)
			{
				case LicenseMode.Registered:
					switch(aType)
					{
						case LicensedItem.EmulatorScout:
							return _License.EmulatorScoutChannel;
						case LicensedItem.EmulatorSerial:
							return _License.EmulatorSerialChannel;
					}
					break;
				case LicenseMode.Trial:
					return true;
			}
			return false;
		}

		#endregion
	}
}
