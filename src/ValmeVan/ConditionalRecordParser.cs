/*
 * Decides whether a configured set of rules holds for a checklist, either against the live Android
 * views on screen or against the stored detail records of a checklist dataset. Both public methods
 * walk the rules in order and read two operands per rule, each either a fixed value or a property
 * of a named control. They coerce both operands to the rule's data type, compare them, and record
 * the text "true" or "false" alongside the rule's logical operator. The texts are then joined into
 * a boolean expression such as "true AND false OR true", which goes to DataTable.Compute once
 * single terms have been handled directly. A referenced control that is missing or hidden ends the
 * evaluation early with false.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using System;
using System.Data;
using System.Collections.Generic;
using ValmeVan;
using CheckListBuilder.ItemClass;
using Android.Views;
using ZXing.Rendering;
using Button = Android.Widget.Button;
using Android.Graphics;
using Android.Content;

namespace ValmeVan {
	/// <summary>
	/// Holds no fields, so each call works only on its arguments and local lists, and one instance
	/// can serve any number of evaluations in turn. The two methods share the same comparison and
	/// joining logic and differ only in where a named operand's value is read from.
	/// </summary>
	class ConditionalRecordParser {

		/// <summary>
		/// Nothing needs setting up; callers can construct the parser and call either method
		/// straight away, in any order.
		/// </summary>
		public ConditionalRecordParser() {
		}

		/// <summary>
		/// This method evaluates the rules of ds against the live views under container and returns
		/// whether they hold. Each operand is either a fixed value or a property of the view tagged
		/// with the rule's component name. The per-rule results are joined as text with AND/OR and
		/// resolved. An empty rule list gives false.
		/// </summary>
		public bool ParseCondition(ConditionalRecordDataset ds, View container) {
			// 0) Create two lists to save the conditions and the logical operators

			List<string> condizioni = new List<string>();
			// Filled in step with condizioni. Entry i is the operator written after the result of
			// rule i, the one that joins rule i to rule i+1. The building loop reads
			// operatoriLogici[i] for every index of condizioni, so this list must be at least as
			// long as condizioni when the loop ends.
			List<OperatoriLogici> operatoriLogici = new List<OperatoriLogici>();
			// Rebuilt from the two lists after the loop. It only ever holds the words true, false,
			// AND and OR with spaces, which is all that the Compute call below is given.
			string condizioneFinale;
			bool risultato;

			// 1) Evaluate each condition

			foreach(ConditionalRecordClassDefinition c in ds.Condizioni) {

				// Operands start as null for each rule. They stay null when there is no fixed
				// value and the control has no case for the requested property. The comparison
				// branch later turns a null into the data type's default (-1, -1m,
				// DateTime.MinValue, false or an empty string), so an unread property compares
				// like an empty field.
				object ValAss1Full = null;
				object ValAss2Full = null;
				// One data type per rule drives the conversion of both operands, so a rule that
				// compares a field with a fixed value needs both to be readable as that type.
				TipoDati TipoDato;

				// ----------------
				// Get Value 1

				TipoDato = c.TipoDiDato;

				// Any non-null fixed value wins over the component name, even an empty string.
				// With TipoDati.INTERO an empty fixed value later becomes -1, and the component
				// named in NomeComponente1 is not looked up at all.
				if(c.ValoreAssoluto1 != null) {
					ValAss1Full = c.ValoreAssoluto1;
				} else {
					string Nomecomponente = c.NomeComponente1;
					// View.FindViewWithTag returns container itself or a descendant whose tag
					// equals the name. Component names therefore have to match the tags set on the
					// built controls, and a view outside container is not found, which gives
					// false.
					View el = container.FindViewWithTag(Nomecomponente);
					// A referenced control that is not visible, or that no view is tagged with,
					// makes the whole rule set false at once, whatever the other rules or the
					// AND/OR operators would give.
					if(el == null || el.Visibility != ViewStates.Visible) { return false; }
					// These type checks are separate ifs, not else-ifs. A view that is an instance
					// of more than one of the listed classes runs every matching block, and the
					// last block that sets a value decides ValAss1Full. A view of none of these
					// classes leaves the operand null.
					if(el is MultiSelectLayoutClass) {
						MultiSelectLayoutClass multiselect = el as MultiSelectLayoutClass;

						// A property with no case for this control type (anything other than
						// VALORE or STATO here) falls to default and leaves the operand null
						// rather than failing.
						switch(c.P1) {
							case Proprietà.VALORE:
								ValAss1Full = multiselect.ValoreCombo;
								break;
							case Proprietà.STATO:
								ValAss1Full = multiselect.Stato;
								break;
							default:
								break;
						}
					}
					if(el is NumLayoutClass) {
						NumLayoutClass num = el as NumLayoutClass;

						switch(c.P1) {
							case Proprietà.NOTE:
								ValAss1Full = num.Note;
								break;
							case Proprietà.STATO:
								ValAss1Full = num.Stato;
								break;
							default:
								break;
						}
					}
					// For a label, asking for NOTE reads DescrizioneGrande instead of a Note
					// member, so a rule on a label's note compares that text.
					if(el is LABELLayoutClass) {
						LABELLayoutClass label = el as LABELLayoutClass;

						switch(c.P1) {
							case Proprietà.NOTE:
								ValAss1Full = label.DescrizioneGrande;
								break;
							case Proprietà.STATO:
								ValAss1Full = label.Stato;
								break;
							default:
								break;
						}
					}
					if(el is SI_NOLayoutClass) {
						SI_NOLayoutClass sino = el as SI_NOLayoutClass;

						switch(c.P1) {
							case Proprietà.NOTE:
								ValAss1Full = sino.Note;
								break;
							case Proprietà.STATO:
								ValAss1Full = sino.Stato;
								break;
							default:
								break;
						}
					}
					if(el is TextLayoutClass) {
						TextLayoutClass text = el as TextLayoutClass;

						switch(c.P1) {
							case Proprietà.NOTE:
								ValAss1Full = text.Note;
								break;
							case Proprietà.STATO:
								ValAss1Full = text.Stato;
								break;
							default:
								break;
						}
					}
					// For a date control the NOTE property is the value a DATA rule compares. When
					// it is a string, it goes through Convert.ToDateTime in the comparison step,
					// and blank text becomes DateTime.MinValue.
					if(el is DataLayoutClass) {
						DataLayoutClass data = el as DataLayoutClass;

						switch(c.P1) {
							case Proprietà.NOTE:
								ValAss1Full = data.Note;
								break;
							case Proprietà.STATO:
								ValAss1Full = data.Stato;
								break;
							default:
								break;
						}
					}
					if(el is YesNoCheckLayoutClass) {
						YesNoCheckLayoutClass yn = el as YesNoCheckLayoutClass;

						switch(c.P1) {
							case Proprietà.NOTE:
								ValAss1Full = yn.Note;
								break;
							case Proprietà.STATO:
								ValAss1Full = yn.Stato;
								break;
							default:
								break;
						}
					}
					// LIVELLO is answered only by this level variant; asking any other control
					// type for it leaves the operand null.
					if(el is YesNoCheckLayoutLevelClass) {
						YesNoCheckLayoutLevelClass ynl = el as YesNoCheckLayoutLevelClass;

						switch(c.P1) {
							case Proprietà.STATO:
								ValAss1Full = ynl.Stato;
								break;
							case Proprietà.LIVELLO:
								ValAss1Full = ynl.Livello;
								break;
							default:
								break;
						}
					}
					// VALORE is read only from combo and multi-select controls, both through their
					// ValoreCombo member.
					if(el is ComboBoxLayoutClass) {
						ComboBoxLayoutClass combo = el as ComboBoxLayoutClass;

						switch(c.P1) {
							case Proprietà.VALORE:
								ValAss1Full = combo.ValoreCombo;
								break;
							case Proprietà.STATO:
								ValAss1Full = combo.Stato;
								break;
							default:
								break;
						}
					}
					// Photo, signature and sub-form controls expose only STATO to rules; NOTE,
					// VALORE or LIVELLO on them yields null.
					if(el is FotoLayoutClass) {
						FotoLayoutClass foto = el as FotoLayoutClass;

						switch(c.P1) {
							case Proprietà.STATO:
								ValAss1Full = foto.Stato;
								break;
							default:
								break;
						}
					}
					if(el is BarcodeLayoutClass) {
						BarcodeLayoutClass codice = el as BarcodeLayoutClass;

						switch(c.P1) {
							case Proprietà.NOTE:
								ValAss1Full = codice.Note;
								break;
							case Proprietà.STATO:
								ValAss1Full = codice.Stato;
								break;
							default:
								break;
						}
					}
					if(el is FirmaLayoutClass) {
						FirmaLayoutClass firma = el as FirmaLayoutClass;

						switch(c.P1) {
							case Proprietà.STATO:
								ValAss1Full = firma.Stato;
								break;
							default:
								break;
						}
					}
					if(el is SubFormLayoutClass) {
						SubFormLayoutClass subform = el as SubFormLayoutClass;

						switch(c.P1) {
							case Proprietà.STATO:
								ValAss1Full = subform.Stato;
								break;
							default:
								break;
						}
					}
				}

				// ----------------
				// get operator

				OperatoriConfronto op = c.OperatoreDiConfronto;

				// get value 2

				if(c.ValoreAssoluto2 != null) {
					ValAss2Full = c.ValoreAssoluto2;
				} else {
					// The second operand follows the same lookup with NomeComponente2 and P2. It
					// is reached only after the first operand succeeded. A missing or hidden
					// second control still returns false here, even when the first operand was a
					// fixed value.
					string Nomecomponente = c.NomeComponente2;
					View el = container.FindViewWithTag(Nomecomponente);
					if(el == null || el.Visibility != ViewStates.Visible) { return false; }
					if(el is MultiSelectLayoutClass) {
						MultiSelectLayoutClass multiselect = el as MultiSelectLayoutClass;

						switch(c.P2) {
							case Proprietà.VALORE:
								ValAss2Full = multiselect.ValoreCombo;
								break;
							case Proprietà.STATO:
								ValAss2Full = multiselect.Stato;
								break;
							default:
								break;
						}
					}
					if(el is NumLayoutClass) {
						NumLayoutClass num = el as NumLayoutClass;

						switch(c.P2) {
							case Proprietà.NOTE:
								ValAss2Full = num.Note;
								break;
							case Proprietà.STATO:
								ValAss2Full = num.Stato;
								break;
							default:
								break;
						}
					}
					if(el is LABELLayoutClass) {
						LABELLayoutClass label = el as LABELLayoutClass;

						switch(c.P2) {
							case Proprietà.NOTE:
								ValAss2Full = label.DescrizioneGrande;
								break;
							case Proprietà.STATO:
								ValAss2Full = label.Stato;
								break;
							default:
								break;
						}
					}
					if(el is SI_NOLayoutClass) {
						SI_NOLayoutClass sino = el as SI_NOLayoutClass;

						switch(c.P2) {
							case Proprietà.NOTE:
								ValAss2Full = sino.Note;
								break;
							case Proprietà.STATO:
								ValAss2Full = sino.Stato;
								break;
							default:
								break;
						}
					}
					if(el is TextLayoutClass) {
						TextLayoutClass text = el as TextLayoutClass;

						switch(c.P2) {
							case Proprietà.NOTE:
								ValAss2Full = text.Note;
								break;
							case Proprietà.STATO:
								ValAss2Full = text.Stato;
								break;
							default:
								break;
						}
					}
					if(el is DataLayoutClass) {
						DataLayoutClass data = el as DataLayoutClass;

						switch(c.P2) {
							case Proprietà.NOTE:
								ValAss2Full = data.Note;
								break;
							case Proprietà.STATO:
								ValAss2Full = data.Stato;
								break;
							default:
								break;
						}
					}
					if(el is YesNoCheckLayoutClass) {
						YesNoCheckLayoutClass yn = el as YesNoCheckLayoutClass;

						switch(c.P2) {
							case Proprietà.NOTE:
								ValAss2Full = yn.Note;
								break;
							case Proprietà.STATO:
								ValAss2Full = yn.Stato;
								break;
							default:
								break;
						}
					}
					if(el is YesNoCheckLayoutLevelClass) {
						YesNoCheckLayoutLevelClass ynl = el as YesNoCheckLayoutLevelClass;

						switch(c.P2) {
							case Proprietà.STATO:
								ValAss2Full = ynl.Stato;
								break;
							case Proprietà.LIVELLO:
								ValAss2Full = ynl.Livello;
								break;
							default:
								break;
						}
					}
					if(el is ComboBoxLayoutClass) {
						ComboBoxLayoutClass combo = el as ComboBoxLayoutClass;

						switch(c.P2) {
							case Proprietà.VALORE:
								ValAss2Full = combo.ValoreCombo;
								break;
							case Proprietà.STATO:
								ValAss2Full = combo.Stato;
								break;
							default:
								break;
						}
					}
					if(el is FotoLayoutClass) {
						FotoLayoutClass foto = el as FotoLayoutClass;

						switch(c.P2) {
							case Proprietà.STATO:
								ValAss2Full = foto.Stato;
								break;
							default:
								break;
						}
					}
					if(el is BarcodeLayoutClass) {
						BarcodeLayoutClass codice = el as BarcodeLayoutClass;

						switch(c.P2) {
							case Proprietà.NOTE:
								ValAss2Full = codice.Note;
								break;
							case Proprietà.STATO:
								ValAss2Full = codice.Stato;
								break;
							default:
								break;
						}
					}
					if(el is FirmaLayoutClass) {
						FirmaLayoutClass firma = el as FirmaLayoutClass;

						switch(c.P2) {
							case Proprietà.STATO:
								ValAss2Full = firma.Stato;
								break;
							default:
								break;
						}
					}
					if(el is SubFormLayoutClass) {
						SubFormLayoutClass subform = el as SubFormLayoutClass;

						switch(c.P2) {
							case Proprietà.STATO:
								ValAss2Full = subform.Stato;
								break;
							default:
								break;
						}
					}
				}

				// The logical operator is recorded before the comparison, so operatoriLogici has
				// one entry per rule, and a rule whose pair the switch below has no case for
				// appends false.
				operatoriLogici.Add(c.OperatoreLogico);


				// comparison

				switch(op) {
					// Ordering operators handle only INTERO, DECIMALE and DATA. A rule with
					// STRINGA or BOLEANO here matches no inner case and adds no result, which the
					// count check after the switch turns into false. Each numeric branch first
					// normalises both operands: null or blank text becomes -1, and non-blank text
					// is parsed.
					case OperatoriConfronto.MAGGIORE:
						switch(TipoDato) {
							case TipoDati.INTERO:
								if(ValAss1Full == null) {
									ValAss1Full = -1;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										// Convert.ToInt32 parses the string with the current
										// culture. Leading and trailing spaces are accepted by the
										// parser, but text that is not an integer throws
										// FormatException, which propagates out of ParseCondition
										// because nothing here catches it.
										ValAss1Full = Convert.ToInt32(ValAss1Full);
									} else {
										ValAss1Full = -1;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = -1;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToInt32(ValAss2Full);
									} else {
										ValAss2Full = -1;
									}
								}
								// These casts unbox. An operand that arrived as a non-string must
								// already be a boxed int, or the cast throws InvalidCastException.
								// Worked case: field text "12" against fixed "10" gives 12 > 10,
								// so "true" is added; an empty field gives -1 > 10, so "false" is
								// added.
								if((int)ValAss1Full > (int)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							// Same normalisation with decimal: null or blank becomes -1m, and
							// Convert.ToDecimal parses with the current culture's separators. The
							// same text can therefore read differently depending on the device
							// locale.
							case TipoDati.DECIMALE:
								if(ValAss1Full == null) {
									ValAss1Full = -1m;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToDecimal(ValAss1Full);
									} else {
										ValAss1Full = -1m;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = -1m;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToDecimal(ValAss2Full);
									} else {
										ValAss2Full = -1m;
									}
								}
								if((decimal)ValAss1Full > (decimal)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							// Dates default to DateTime.MinValue, so an empty date is earlier than
							// or equal to any entered date and MAGGIORE is never true for it.
							// Convert.ToDateTime reads the text with the current culture's date
							// format.
							case TipoDati.DATA:
								if(ValAss1Full == null) {
									ValAss1Full = DateTime.MinValue;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToDateTime(ValAss1Full);
									} else {
										ValAss1Full = DateTime.MinValue;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = DateTime.MinValue;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToDateTime(ValAss2Full);
									} else {
										ValAss2Full = DateTime.MinValue;
									}
								}
								if((DateTime)ValAss1Full > (DateTime)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
						}
						break;
					// Worked case for greater-or-equal: two empty integer fields both become -1,
					// and -1 >= -1 adds "true", so an unfilled pair satisfies this rule.
					case OperatoriConfronto.MAGGIORE_UGUALE:
						switch(TipoDato) {
							case TipoDati.INTERO:
								if(ValAss1Full == null) {
									ValAss1Full = -1;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToInt32(ValAss1Full);
									} else {
										ValAss1Full = -1;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = -1;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToInt32(ValAss2Full);
									} else {
										ValAss2Full = -1;
									}
								}
								if((int)ValAss1Full >= (int)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							case TipoDati.DECIMALE:
								if(ValAss1Full == null) {
									ValAss1Full = -1m;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToDecimal(ValAss1Full);
									} else {
										ValAss1Full = -1m;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = -1m;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToDecimal(ValAss2Full);
									} else {
										ValAss2Full = -1m;
									}
								}
								if((decimal)ValAss1Full >= (decimal)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							case TipoDati.DATA:
								if(ValAss1Full == null) {
									ValAss1Full = DateTime.MinValue;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToDateTime(ValAss1Full);
									} else {
										ValAss1Full = DateTime.MinValue;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = DateTime.MinValue;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToDateTime(ValAss2Full);
									} else {
										ValAss2Full = DateTime.MinValue;
									}
								}
								if((DateTime)ValAss1Full >= (DateTime)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
						}
						break;

					// Worked case: an empty field with MINORE against fixed "5" gives -1 < 5,
					// which is "true", so an unfilled number counts as below any value from zero
					// up.
					case OperatoriConfronto.MINORE:
						switch(TipoDato) {
							case TipoDati.INTERO:
								if(ValAss1Full == null) {
									ValAss1Full = -1;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToInt32(ValAss1Full);
									} else {
										ValAss1Full = -1;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = -1;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToInt32(ValAss2Full);
									} else {
										ValAss2Full = -1;
									}
								}
								if((int)ValAss1Full < (int)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							case TipoDati.DECIMALE:
								if(ValAss1Full == null) {
									ValAss1Full = -1m;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToDecimal(ValAss1Full);
									} else {
										ValAss1Full = -1m;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = -1m;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToDecimal(ValAss2Full);
									} else {
										ValAss2Full = -1m;
									}
								}
								if((decimal)ValAss1Full < (decimal)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							case TipoDati.DATA:
								if(ValAss1Full == null) {
									ValAss1Full = DateTime.MinValue;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToDateTime(ValAss1Full);
									} else {
										ValAss1Full = DateTime.MinValue;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = DateTime.MinValue;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToDateTime(ValAss2Full);
									} else {
										ValAss2Full = DateTime.MinValue;
									}
								}
								if((DateTime)ValAss1Full < (DateTime)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
						}
						break;
					// Repeats the same conversions. With both operands unset it is true, like
					// MAGGIORE_UGUALE, since -1 <= -1, -1m <= -1m and MinValue <= MinValue.
					case OperatoriConfronto.MINORE_UGUALE:
						switch(TipoDato) {
							case TipoDati.INTERO:
								if(ValAss1Full == null) {
									ValAss1Full = -1;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToInt32(ValAss1Full);
									} else {
										ValAss1Full = -1;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = -1;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToInt32(ValAss2Full);
									} else {
										ValAss2Full = -1;
									}
								}
								if((int)ValAss1Full <= (int)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							case TipoDati.DECIMALE:
								if(ValAss1Full == null) {
									ValAss1Full = -1m;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToDecimal(ValAss1Full);
									} else {
										ValAss1Full = -1m;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = -1m;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToDecimal(ValAss2Full);
									} else {
										ValAss2Full = -1m;
									}
								}
								if((decimal)ValAss1Full <= (decimal)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							case TipoDati.DATA:
								if(ValAss1Full == null) {
									ValAss1Full = DateTime.MinValue;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToDateTime(ValAss1Full);
									} else {
										ValAss1Full = DateTime.MinValue;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = DateTime.MinValue;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToDateTime(ValAss2Full);
									} else {
										ValAss2Full = DateTime.MinValue;
									}
								}
								if((DateTime)ValAss1Full <= (DateTime)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
						}
						break;

					// Equality and DIVERSO are the only groups that accept STRINGA and BOLEANO as
					// well as the three ordering types.
					case OperatoriConfronto.UGUALE:
						switch(TipoDato) {
							case TipoDati.STRINGA:
								if(ValAss1Full == null) {
									ValAss1Full = String.Empty;
								}
								if(ValAss2Full == null) {
									ValAss2Full = String.Empty;
								}
								// Text equality is ordinal and case-sensitive on ToString(). A
								// null operand has already become String.Empty, so an unset value
								// equals a fixed empty string. A non-string operand compares by
								// its ToString form; for example, a boxed 7 equals the text "7".
								if(ValAss1Full.ToString() == ValAss2Full.ToString()) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							case TipoDati.INTERO:
								if(ValAss1Full == null) {
									ValAss1Full = -1;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToInt32(ValAss1Full);
									} else {
										ValAss1Full = -1;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = -1;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToInt32(ValAss2Full);
									} else {
										ValAss2Full = -1;
									}
								}
								// With INTERO the texts are compared as numbers, so "007" and "7"
								// both become 7 and match, whereas under STRINGA they differ. A
								// blank field equals a fixed "-1", since both end up as -1.
								if((int)ValAss1Full == (int)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							case TipoDati.DECIMALE:
								if(ValAss1Full == null) {
									ValAss1Full = -1m;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToDecimal(ValAss1Full);
									} else {
										ValAss1Full = -1m;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = -1m;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToDecimal(ValAss2Full);
									} else {
										ValAss2Full = -1m;
									}
								}
								// Decimal equality compares the value, not the scale, so 2.50 and
								// 2.5 match once parsed.
								if((decimal)ValAss1Full == (decimal)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							case TipoDati.DATA:
								if(ValAss1Full == null) {
									ValAss1Full = DateTime.MinValue;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToDateTime(ValAss1Full);
									} else {
										ValAss1Full = DateTime.MinValue;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = DateTime.MinValue;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToDateTime(ValAss2Full);
									} else {
										ValAss2Full = DateTime.MinValue;
									}
								}
								// DateTime equality compares ticks, so a time of day in either
								// text counts, and two values on the same day with different times
								// are not equal.
								if((DateTime)ValAss1Full == (DateTime)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							// BOLEANO has no string parsing. A non-null operand must already be a
							// boxed bool, and a string such as "true" makes the cast throw. A null
							// becomes false, so an unset flag equals a fixed false.
							case TipoDati.BOLEANO:
								if(ValAss1Full == null) {
									ValAss1Full = false;
								}
								if(ValAss2Full == null) {
									ValAss2Full = false;
								}
								if((bool)ValAss1Full == (bool)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
						}
						break;
					// For every data type this is the negation of UGUALE, with the same
					// conversions and defaults, so two unset operands never count as different.
					case OperatoriConfronto.DIVERSO:
						switch(TipoDato) {
							case TipoDati.STRINGA:
								if(ValAss1Full == null) {
									ValAss1Full = String.Empty;
								}
								if(ValAss2Full == null) {
									ValAss2Full = String.Empty;
								}
								if(ValAss1Full.ToString() != ValAss2Full.ToString()) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							case TipoDati.INTERO:
								if(ValAss1Full == null) {
									ValAss1Full = -1;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToInt32(ValAss1Full);
									} else {
										ValAss1Full = -1;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = -1;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToInt32(ValAss2Full);
									} else {
										ValAss2Full = -1;
									}
								}
								if((int)ValAss1Full != (int)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							case TipoDati.DECIMALE:
								if(ValAss1Full == null) {
									ValAss1Full = -1m;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToDecimal(ValAss1Full);
									} else {
										ValAss1Full = -1m;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = -1m;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToDecimal(ValAss2Full);
									} else {
										ValAss2Full = -1m;
									}
								}
								if((decimal)ValAss1Full != (decimal)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							case TipoDati.DATA:
								if(ValAss1Full == null) {
									ValAss1Full = DateTime.MinValue;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToDateTime(ValAss1Full);
									} else {
										ValAss1Full = DateTime.MinValue;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = DateTime.MinValue;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToDateTime(ValAss2Full);
									} else {
										ValAss2Full = DateTime.MinValue;
									}
								}
								if((DateTime)ValAss1Full != (DateTime)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							case TipoDati.BOLEANO:
								if(ValAss1Full == null) {
									ValAss1Full = false;
								}
								if(ValAss2Full == null) {
									ValAss2Full = false;
								}
								if((bool)ValAss1Full != (bool)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
						}
						break;

					// CONTIENE works only with STRINGA; with any other data type it adds no result
					// and ends as false.
					case OperatoriConfronto.CONTIENE:
						switch(TipoDato) {
							case TipoDati.STRINGA:
								if(ValAss1Full == null) {
									ValAss1Full = String.Empty;
								}
								if(ValAss2Full == null) {
									ValAss2Full = String.Empty;
								}
								// string.Contains is ordinal and case-sensitive, and an empty
								// second operand is contained in every string, so a null or empty
								// second value makes the rule true. Example: "ABC-12" contains
								// "C-1" but not "c-1".
								if(ValAss1Full.ToString().Contains(ValAss2Full.ToString())) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
						}
						break;
				}
				// Each rule adds exactly one operator and at most one result, so a single missing
				// result is the only gap possible. Filling it here keeps condizioni[i] paired with
				// operatoriLogici[i] for the rule at the same position.
				if(condizioni.Count < operatoriLogici.Count) { condizioni.Add("false"); }
			}

			// costruisce la langstring dal risultato della condizione
			condizioneFinale = "";

			// Each result is followed by its own rule's operator word, so the last rule's operator
			// is left dangling at the end and removed by the trim below. Example: results true,
			// false, true with operators AND_, OR_, AND_ give "true AND false OR true AND ".
			for(int i = 0; i < condizioni.Count; i++) {
				OperatoriLogici op = operatoriLogici[i];
				switch(op) {
					// AND_ and AND_ALSO both emit the word AND, and OR_ and OR_ELSE both emit OR.
					// Every comparison has already run, so neither variant skips any work.
					case OperatoriLogici.AND_:
						condizioneFinale = condizioneFinale + condizioni[i] + " AND ";
						break;
					case OperatoriLogici.AND_ALSO:
						condizioneFinale = condizioneFinale + condizioni[i] + " AND ";
						break;
					case OperatoriLogici.OR_:
						condizioneFinale = condizioneFinale + condizioni[i] + " OR ";
						break;
					case OperatoriLogici.OR_ELSE:
						condizioneFinale = condizioneFinale + condizioni[i] + " OR ";
						break;
					// Any other operator value appends the result with no word after it, so such
					// an operator only keeps the text a valid expression when it is on the last
					// rule.
					default:
						condizioneFinale = condizioneFinale + condizioni[i];
						break;
				}
			}
			// TrimEnd removes any run of the listed characters, not whole words. That is enough
			// because each term ends in "e" ("true", "false"), which is not in the set, so the
			// trim stops at the last term. Example: "true AND false OR " becomes "true AND false".
			condizioneFinale = condizioneFinale.TrimEnd(' ', 'A', 'N', 'D', 'O', 'R', ' ');

			// A single rule, or a chain that trims down to one term, is answered here without
			// building a DataTable expression. No rule at all gives false.
			if(condizioneFinale == "false" || condizioneFinale == "") { return false; }
			// With two or more terms the text goes to DataTable.Compute, whose expression grammar
			// gives AND precedence over OR. For example, "true OR false AND false" is read as true
			// OR (false AND false) and gives true, not the left-to-right false.
			if(condizioneFinale == "true") { return true; }

			// risolve la condizione finale

			risultato = Convert.ToBoolean(new DataTable().Compute(condizioneFinale, ""));

			// Compute returns the expression's value as an object, and Convert.ToBoolean turns it
			// into the method result. The DataTable is created empty only to host the evaluation,
			// with an empty filter.
			return risultato;
		}

		/// <summary>
		/// Applies the same rules as ParseCondition to stored data and needs no views. Named
		/// operands are looked up in ckl.CheckListDetails by NomeControllo, visibility comes from
		/// the record's Visibilità flag, and the control kind comes from the TipoControllo text
		/// instead of the view's class. Everything from the comparisons on is the same, including
		/// false for an empty rule list.
		/// </summary>
		public bool ParseConditionRecord(ConditionalRecordDataset ds, CheckListBuilder.Classi.CheckListDataset ckl) {
			// 0) Create two lists to save the conditions and the logical operators

			List<string> condizioni = new List<string>();
			// Kept index-aligned with condizioni as in ParseCondition; entry i joins the result of
			// rule i to the next one.
			List<OperatoriLogici> operatoriLogici = new List<OperatoriLogici>();
			string condizioneFinale;
			bool risultato;

			// 1) Evaluate each condition

			foreach(ConditionalRecordClassDefinition c in ds.Condizioni) {

				// Reset for every rule. As on screen, an operand stays null when the record type
				// or the requested property has no case below.
				object ValAss1Full = null;
				object ValAss2Full = null;
				TipoDati TipoDato;

				// ----------------
				// Get Value 1

				TipoDato = c.TipoDiDato;

				// A non-null fixed value is used as is and skips the record lookup, so a rule with
				// two fixed values never reads ckl.
				if(c.ValoreAssoluto1 != null) {
					ValAss1Full = c.ValoreAssoluto1;
				} else {
					string Nomecomponente = c.NomeComponente1;
					// With duplicate names, only the first match is used.
					CheckListBuilder.Classi.RecordDettaglioClass el = ckl.CheckListDetails.Find(r => r.NomeControllo == Nomecomponente);
					// A hidden referenced record, or a name that no record has, makes the whole
					// result false, the same way an invisible view does on screen.
					if(el == null || !el.Visibilità) { return false; }
					// TipoControllo is matched by exact, case-sensitive text. A record whose type
					// is none of the listed strings, or whose type has no case for P1, leaves the
					// operand null, and it then takes the data type's default. The checks are
					// separate ifs, but a string can equal only one constant, so at most one block
					// runs.
					if(el.TipoControllo == "MULTI_SELECT") {
						switch(c.P1) {
							case Proprietà.VALORE:
								ValAss1Full = el.ValoreCombo;
								break;
							case Proprietà.STATO:
								ValAss1Full = el.Stato;
								break;
							default:
								break;
						}
					}
					if(el.TipoControllo == "NUM_CONTROL") {
						switch(c.P1) {
							case Proprietà.NOTE:
								ValAss1Full = el.Note;
								break;
							case Proprietà.STATO:
								ValAss1Full = el.Stato;
								break;
							default:
								break;
						}
					}
					// As on screen, NOTE on a LABEL record reads DescrizioneGrande rather than
					// Note.
					if(el.TipoControllo == "LABEL") {
						switch(c.P1) {
							case Proprietà.NOTE:
								ValAss1Full = el.DescrizioneGrande;
								break;
							case Proprietà.STATO:
								ValAss1Full = el.Stato;
								break;
							default:
								break;
						}
					}
					if(el.TipoControllo == "SI_NO") {
						switch(c.P1) {
							case Proprietà.NOTE:
								ValAss1Full = el.Note;
								break;
							case Proprietà.STATO:
								ValAss1Full = el.Stato;
								break;
							default:
								break;
						}
					}
					if(el.TipoControllo == "TEXT_CONTROL") {
						switch(c.P1) {
							case Proprietà.NOTE:
								ValAss1Full = el.Note;
								break;
							case Proprietà.STATO:
								ValAss1Full = el.Stato;
								break;
							default:
								break;
						}
					}
					// For DATA_CONTROL, NOTE is what gets compared, so a DATA rule on a date
					// record reads its Note and, when that is a string, parses it with
					// Convert.ToDateTime.
					if(el.TipoControllo == "DATA_CONTROL") {
						switch(c.P1) {
							case Proprietà.NOTE:
								ValAss1Full = el.Note;
								break;
							case Proprietà.STATO:
								ValAss1Full = el.Stato;
								break;
							default:
								break;
						}
					}
					if(el.TipoControllo == "YES_NO") {
						switch(c.P1) {
							case Proprietà.NOTE:
								ValAss1Full = el.Note;
								break;
							case Proprietà.STATO:
								ValAss1Full = el.Stato;
								break;
							default:
								break;
						}
					}
					// LIVELLO is read only for YES_NO_LEVEL records; any other type leaves it
					// null.
					if(el.TipoControllo == "YES_NO_LEVEL") {
						switch(c.P1) {
							case Proprietà.STATO:
								ValAss1Full = el.Stato;
								break;
							case Proprietà.LIVELLO:
								ValAss1Full = el.Livello;
								break;
							default:
								break;
						}
					}
					if(el.TipoControllo == "COMBO") {
						switch(c.P1) {
							case Proprietà.VALORE:
								ValAss1Full = el.ValoreCombo;
								break;
							case Proprietà.STATO:
								ValAss1Full = el.Stato;
								break;
							default:
								break;
						}
					}
					// FOTO, FIRMA and SUB_FORM records answer only STATO.
					if(el.TipoControllo == "FOTO") {
						switch(c.P1) {
							case Proprietà.STATO:
								ValAss1Full = el.Stato;
								break;
							default:
								break;
						}
					}
					if(el.TipoControllo == "BARCODE") {
						switch(c.P1) {
							case Proprietà.NOTE:
								ValAss1Full = el.Note;
								break;
							case Proprietà.STATO:
								ValAss1Full = el.Stato;
								break;
							default:
								break;
						}
					}
					if(el.TipoControllo == "FIRMA") {
						switch(c.P1) {
							case Proprietà.STATO:
								ValAss1Full = el.Stato;
								break;
							default:
								break;
						}
					}
					if(el.TipoControllo == "SUB_FORM") {
						switch(c.P1) {
							case Proprietà.STATO:
								ValAss1Full = el.Stato;
								break;
							default:
								break;
						}
					}
				}

				// ----------------
				// get operator

				OperatoriConfronto op = c.OperatoreDiConfronto;

				// get value 2

				if(c.ValoreAssoluto2 != null) {
					ValAss2Full = c.ValoreAssoluto2;
				} else {
					// The second operand comes from NomeComponente2 and P2 and is found the same
					// way. Only the first record with that name is used, and a missing or hidden
					// one returns false even after a fixed first operand.
					string Nomecomponente = c.NomeComponente2;
					CheckListBuilder.Classi.RecordDettaglioClass el = ckl.CheckListDetails.Find(r => r.NomeControllo == Nomecomponente);
					if(el == null || !el.Visibilità) { return false; }
					if(el.TipoControllo == "MULTI_SELECT") {
						switch(c.P2) {
							case Proprietà.VALORE:
								ValAss2Full = el.ValoreCombo;
								break;
							case Proprietà.STATO:
								ValAss2Full = el.Stato;
								break;
							default:
								break;
						}
					}
					if(el.TipoControllo == "NUM_CONTROL") {
						switch(c.P2) {
							case Proprietà.NOTE:
								ValAss2Full = el.Note;
								break;
							case Proprietà.STATO:
								ValAss2Full = el.Stato;
								break;
							default:
								break;
						}
					}
					if(el.TipoControllo == "LABEL") {
						switch(c.P2) {
							case Proprietà.NOTE:
								ValAss2Full = el.DescrizioneGrande;
								break;
							case Proprietà.STATO:
								ValAss2Full = el.Stato;
								break;
							default:
								break;
						}
					}
					if(el.TipoControllo == "SI_NO") {
						switch(c.P2) {
							case Proprietà.NOTE:
								ValAss2Full = el.Note;
								break;
							case Proprietà.STATO:
								ValAss2Full = el.Stato;
								break;
							default:
								break;
						}
					}
					if(el.TipoControllo == "TEXT_CONTROL") {
						switch(c.P2) {
							case Proprietà.NOTE:
								ValAss2Full = el.Note;
								break;
							case Proprietà.STATO:
								ValAss2Full = el.Stato;
								break;
							default:
								break;
						}
					}
					if(el.TipoControllo == "DATA_CONTROL") {
						switch(c.P2) {
							case Proprietà.NOTE:
								ValAss2Full = el.Note;
								break;
							case Proprietà.STATO:
								ValAss2Full = el.Stato;
								break;
							default:
								break;
						}
					}
					if(el.TipoControllo == "YES_NO") {
						switch(c.P2) {
							case Proprietà.NOTE:
								ValAss2Full = el.Note;
								break;
							case Proprietà.STATO:
								ValAss2Full = el.Stato;
								break;
							default:
								break;
						}
					}
					if(el.TipoControllo == "YES_NO_LEVEL") {
						switch(c.P2) {
							case Proprietà.STATO:
								ValAss2Full = el.Stato;
								break;
							case Proprietà.LIVELLO:
								ValAss2Full = el.Livello;
								break;
							default:
								break;
						}
					}
					if(el.TipoControllo == "COMBO") {
						switch(c.P2) {
							case Proprietà.VALORE:
								ValAss2Full = el.ValoreCombo;
								break;
							case Proprietà.STATO:
								ValAss2Full = el.Stato;
								break;
							default:
								break;
						}
					}
					if(el.TipoControllo == "FOTO") {
						switch(c.P2) {
							case Proprietà.STATO:
								ValAss2Full = el.Stato;
								break;
							default:
								break;
						}
					}
					if(el.TipoControllo == "BARCODE") {
						switch(c.P2) {
							case Proprietà.NOTE:
								ValAss2Full = el.Note;
								break;
							case Proprietà.STATO:
								ValAss2Full = el.Stato;
								break;
							default:
								break;
						}
					}
					if(el.TipoControllo == "FIRMA") {
						switch(c.P2) {
							case Proprietà.STATO:
								ValAss2Full = el.Stato;
								break;
							default:
								break;
						}
					}
					if(el.TipoControllo == "SUB_FORM") {
						switch(c.P2) {
							case Proprietà.STATO:
								ValAss2Full = el.Stato;
								break;
							default:
								break;
						}
					}
				}

				// This keeps one operator per rule; a rule with no comparison case below appends
				// false.
				operatoriLogici.Add(c.OperatoreLogico);


				// comparison

				switch(op) {
					// From here the comparison is the same as in ParseCondition. Ordering
					// operators take INTERO, DECIMALE and DATA, and null or blank operands become
					// -1, -1m or DateTime.MinValue. Strings are parsed with the current culture,
					// and non-strings are unboxed directly.
					case OperatoriConfronto.MAGGIORE:
						switch(TipoDato) {
							case TipoDati.INTERO:
								if(ValAss1Full == null) {
									ValAss1Full = -1;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToInt32(ValAss1Full);
									} else {
										ValAss1Full = -1;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = -1;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToInt32(ValAss2Full);
									} else {
										ValAss2Full = -1;
									}
								}
								// Example: a NUM_CONTROL record with Note "3", read through P1 =
								// NOTE, against fixed "2" gives 3 > 2, so "true" is added.
								if((int)ValAss1Full > (int)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							case TipoDati.DECIMALE:
								if(ValAss1Full == null) {
									ValAss1Full = -1m;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToDecimal(ValAss1Full);
									} else {
										ValAss1Full = -1m;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = -1m;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToDecimal(ValAss2Full);
									} else {
										ValAss2Full = -1m;
									}
								}
								if((decimal)ValAss1Full > (decimal)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							case TipoDati.DATA:
								if(ValAss1Full == null) {
									ValAss1Full = DateTime.MinValue;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToDateTime(ValAss1Full);
									} else {
										ValAss1Full = DateTime.MinValue;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = DateTime.MinValue;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToDateTime(ValAss2Full);
									} else {
										ValAss2Full = DateTime.MinValue;
									}
								}
								if((DateTime)ValAss1Full > (DateTime)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
						}
						break;
					case OperatoriConfronto.MAGGIORE_UGUALE:
						switch(TipoDato) {
							case TipoDati.INTERO:
								if(ValAss1Full == null) {
									ValAss1Full = -1;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToInt32(ValAss1Full);
									} else {
										ValAss1Full = -1;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = -1;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToInt32(ValAss2Full);
									} else {
										ValAss2Full = -1;
									}
								}
								if((int)ValAss1Full >= (int)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							case TipoDati.DECIMALE:
								if(ValAss1Full == null) {
									ValAss1Full = -1m;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToDecimal(ValAss1Full);
									} else {
										ValAss1Full = -1m;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = -1m;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToDecimal(ValAss2Full);
									} else {
										ValAss2Full = -1m;
									}
								}
								if((decimal)ValAss1Full >= (decimal)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							case TipoDati.DATA:
								if(ValAss1Full == null) {
									ValAss1Full = DateTime.MinValue;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToDateTime(ValAss1Full);
									} else {
										ValAss1Full = DateTime.MinValue;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = DateTime.MinValue;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToDateTime(ValAss2Full);
									} else {
										ValAss2Full = DateTime.MinValue;
									}
								}
								if((DateTime)ValAss1Full >= (DateTime)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
						}
						break;

					case OperatoriConfronto.MINORE:
						switch(TipoDato) {
							case TipoDati.INTERO:
								if(ValAss1Full == null) {
									ValAss1Full = -1;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToInt32(ValAss1Full);
									} else {
										ValAss1Full = -1;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = -1;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToInt32(ValAss2Full);
									} else {
										ValAss2Full = -1;
									}
								}
								if((int)ValAss1Full < (int)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							case TipoDati.DECIMALE:
								if(ValAss1Full == null) {
									ValAss1Full = -1m;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToDecimal(ValAss1Full);
									} else {
										ValAss1Full = -1m;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = -1m;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToDecimal(ValAss2Full);
									} else {
										ValAss2Full = -1m;
									}
								}
								if((decimal)ValAss1Full < (decimal)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							case TipoDati.DATA:
								if(ValAss1Full == null) {
									ValAss1Full = DateTime.MinValue;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToDateTime(ValAss1Full);
									} else {
										ValAss1Full = DateTime.MinValue;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = DateTime.MinValue;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToDateTime(ValAss2Full);
									} else {
										ValAss2Full = DateTime.MinValue;
									}
								}
								if((DateTime)ValAss1Full < (DateTime)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
						}
						break;
					case OperatoriConfronto.MINORE_UGUALE:
						switch(TipoDato) {
							case TipoDati.INTERO:
								if(ValAss1Full == null) {
									ValAss1Full = -1;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToInt32(ValAss1Full);
									} else {
										ValAss1Full = -1;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = -1;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToInt32(ValAss2Full);
									} else {
										ValAss2Full = -1;
									}
								}
								if((int)ValAss1Full <= (int)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							case TipoDati.DECIMALE:
								if(ValAss1Full == null) {
									ValAss1Full = -1m;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToDecimal(ValAss1Full);
									} else {
										ValAss1Full = -1m;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = -1m;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToDecimal(ValAss2Full);
									} else {
										ValAss2Full = -1m;
									}
								}
								if((decimal)ValAss1Full <= (decimal)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							case TipoDati.DATA:
								if(ValAss1Full == null) {
									ValAss1Full = DateTime.MinValue;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToDateTime(ValAss1Full);
									} else {
										ValAss1Full = DateTime.MinValue;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = DateTime.MinValue;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToDateTime(ValAss2Full);
									} else {
										ValAss2Full = DateTime.MinValue;
									}
								}
								if((DateTime)ValAss1Full <= (DateTime)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
						}
						break;

					// UGUALE and DIVERSO also accept STRINGA, compared ordinally on ToString(),
					// and BOLEANO, which needs boxed bools and treats null as false.
					case OperatoriConfronto.UGUALE:
						switch(TipoDato) {
							case TipoDati.STRINGA:
								if(ValAss1Full == null) {
									ValAss1Full = String.Empty;
								}
								if(ValAss2Full == null) {
									ValAss2Full = String.Empty;
								}
								if(ValAss1Full.ToString() == ValAss2Full.ToString()) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							case TipoDati.INTERO:
								if(ValAss1Full == null) {
									ValAss1Full = -1;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToInt32(ValAss1Full);
									} else {
										ValAss1Full = -1;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = -1;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToInt32(ValAss2Full);
									} else {
										ValAss2Full = -1;
									}
								}
								if((int)ValAss1Full == (int)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							case TipoDati.DECIMALE:
								if(ValAss1Full == null) {
									ValAss1Full = -1m;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToDecimal(ValAss1Full);
									} else {
										ValAss1Full = -1m;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = -1m;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToDecimal(ValAss2Full);
									} else {
										ValAss2Full = -1m;
									}
								}
								if((decimal)ValAss1Full == (decimal)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							case TipoDati.DATA:
								if(ValAss1Full == null) {
									ValAss1Full = DateTime.MinValue;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToDateTime(ValAss1Full);
									} else {
										ValAss1Full = DateTime.MinValue;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = DateTime.MinValue;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToDateTime(ValAss2Full);
									} else {
										ValAss2Full = DateTime.MinValue;
									}
								}
								if((DateTime)ValAss1Full == (DateTime)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							case TipoDati.BOLEANO:
								if(ValAss1Full == null) {
									ValAss1Full = false;
								}
								if(ValAss2Full == null) {
									ValAss2Full = false;
								}
								if((bool)ValAss1Full == (bool)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
						}
						break;
					case OperatoriConfronto.DIVERSO:
						switch(TipoDato) {
							case TipoDati.STRINGA:
								if(ValAss1Full == null) {
									ValAss1Full = String.Empty;
								}
								if(ValAss2Full == null) {
									ValAss2Full = String.Empty;
								}
								if(ValAss1Full.ToString() != ValAss2Full.ToString()) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							case TipoDati.INTERO:
								if(ValAss1Full == null) {
									ValAss1Full = -1;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToInt32(ValAss1Full);
									} else {
										ValAss1Full = -1;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = -1;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToInt32(ValAss2Full);
									} else {
										ValAss2Full = -1;
									}
								}
								if((int)ValAss1Full != (int)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							case TipoDati.DECIMALE:
								if(ValAss1Full == null) {
									ValAss1Full = -1m;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToDecimal(ValAss1Full);
									} else {
										ValAss1Full = -1m;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = -1m;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToDecimal(ValAss2Full);
									} else {
										ValAss2Full = -1m;
									}
								}
								if((decimal)ValAss1Full != (decimal)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							case TipoDati.DATA:
								if(ValAss1Full == null) {
									ValAss1Full = DateTime.MinValue;
								} else if(ValAss1Full is string) {
									if(ValAss1Full.ToString().Trim().Length > 0) {
										ValAss1Full = Convert.ToDateTime(ValAss1Full);
									} else {
										ValAss1Full = DateTime.MinValue;
									}
								}
								if(ValAss2Full == null) {
									ValAss2Full = DateTime.MinValue;
								} else if(ValAss2Full is string) {
									if(ValAss2Full.ToString().Trim().Length > 0) {
										ValAss2Full = Convert.ToDateTime(ValAss2Full);
									} else {
										ValAss2Full = DateTime.MinValue;
									}
								}
								if((DateTime)ValAss1Full != (DateTime)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
							case TipoDati.BOLEANO:
								if(ValAss1Full == null) {
									ValAss1Full = false;
								}
								if(ValAss2Full == null) {
									ValAss2Full = false;
								}
								if((bool)ValAss1Full != (bool)ValAss2Full) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
						}
						break;

					// CONTIENE needs STRINGA. An empty or null second operand is found in any
					// text, so the rule is true.
					case OperatoriConfronto.CONTIENE:
						switch(TipoDato) {
							case TipoDati.STRINGA:
								if(ValAss1Full == null) {
									ValAss1Full = String.Empty;
								}
								if(ValAss2Full == null) {
									ValAss2Full = String.Empty;
								}
								if(ValAss1Full.ToString().Contains(ValAss2Full.ToString())) {
									condizioni.Add("true");
								} else {
									condizioni.Add("false");
								}
								break;
						}
						break;
				}
				// Same alignment step as in ParseCondition: a rule without a matching comparison
				// case still leaves one entry in each list.
				if(condizioni.Count < operatoriLogici.Count) { condizioni.Add("false"); }
			}

			// costruisce la langstring dal risultato della condizione
			condizioneFinale = "";

			// Joining mirrors ParseCondition: each result is followed by its rule's operator word,
			// and a result whose operator is none of the four gets nothing after it.
			for(int i = 0; i < condizioni.Count; i++) {
				OperatoriLogici op = operatoriLogici[i];
				switch(op) {
					case OperatoriLogici.AND_:
						condizioneFinale = condizioneFinale + condizioni[i] + " AND ";
						break;
					case OperatoriLogici.AND_ALSO:
						condizioneFinale = condizioneFinale + condizioni[i] + " AND ";
						break;
					case OperatoriLogici.OR_:
						condizioneFinale = condizioneFinale + condizioni[i] + " OR ";
						break;
					case OperatoriLogici.OR_ELSE:
						condizioneFinale = condizioneFinale + condizioni[i] + " OR ";
						break;
					default:
						condizioneFinale = condizioneFinale + condizioni[i];
						break;
				}
			}
			// Example: two rules giving true and true, with operators OR_ and AND_, produce "true
			// OR true AND ", which is trimmed to "true OR true".
			condizioneFinale = condizioneFinale.TrimEnd(' ', 'A', 'N', 'D', 'O', 'R', ' ');

			// Empty text means the rule list was empty. A single term is answered here without
			// calling Compute.
			if(condizioneFinale == "false" || condizioneFinale == "") { return false; }
			if(condizioneFinale == "true") { return true; }

			// risolve la condizione finale

			risultato = Convert.ToBoolean(new DataTable().Compute(condizioneFinale, ""));

			// Text with several terms was evaluated by DataTable.Compute with AND before OR, as in
			// ParseCondition, and converted with Convert.ToBoolean.
			return risultato;
		
		}
	}
}
