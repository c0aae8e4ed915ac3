namespace RaltaLia.Instruments
{
	/// <summary>Un instrument se ferme.</summary>
	internal delegate void InstrumentClosingHandler(LVInstrumentEventArgs e);
	/// <summary>Un instrument est chargé.</summary>
	internal delegate void InstrumentLoadedHandler(LVInstrumentEventArgs e);
	/// <summary>La table de données demande des données.</summary>
	internal delegate void InstrumentAskingHandler(LVInstrumentEventArgs e);
	/// <summary>La table de données modifie les paramètres.</summary>
	internal delegate void InstrumentModifyingSettingsHandler(LVInstrumentEventArgs e);
	/// <summary>La table de données modifie les données, ou les unités changent.</summary>
	internal delegate void InstrumentModifyingHandler(LVInstrumentEventArgs e);
	/// <summary>La table de données ouvre un graphique.</summary>
	internal delegate void InstrumentOpeningGraphHandler(LVInstrumentEventArgs e);
	/// <summary>La puissance RF est allumée ou éteinte.</summary>
	internal delegate void InstrumentSettingRFPowerHandler(LVInstrumentEventArgs e, bool rfPowerState);
	/// <summary>Les paramètres de la table de données ont changé.</summary>
	internal delegate void InstrumentSettingsForDataTableChangedHandler();
	/// <summary>Le mode d'opération du 8960 a changé.</summary>
	internal delegate void Instrument8960CtrlOpModeChangedHandler();
	/// <summary>Un instrument demande les entrées analogiques.</summary>
	internal delegate void InstrumentAskingAI(LVInstrumentEventArgs e);
	/// <summary>Un instrument sauve son état.</summary>
	internal delegate void InstrumentSavingStateHandler(LVSavedStateEventArgs e);
	/// <summary>Les calibres d'un module 9063 doivent être mis à jour.</summary>
	internal delegate void InstrumentRangeUpdateNeededHandler(int value, int module9063Index);

	/// <summary>
	/// Un instrument : les arguments d'événement n'en gardent que le type.
	/// </summary>
	internal interface IInstrument
	{
	}
}
