/*
 * Drives GlobalClass.SettaStatoRecordSUBPerCondizioni through a master checklist whose only row is
 * a SUB_FORM, then reads the Visibilità it leaves on the subform's row "t". Condizione builds one
 * comparison and Record turns the comparisons into a VISIBILITA_ON rule, while Mostrata assembles
 * the rows and runs the evaluation. The theory checks each comparison operator on each data type,
 * including how empty values compare. The facts check fixed booleans, the precedence of AND over
 * OR, rules that name hidden or missing rows, operators a type does not support, and a fixed first
 * value overriding the named row.
 */
using System.Collections.Generic;
using System.Globalization;
using CheckListBuilder.Classi;
using ValmeVan;
using Xunit;

namespace CheckListBuilder.Tests
{
    /// <summary>
    /// The rule evaluator on records, as the app runs it on the rows of a subform: row "t" is shown
    /// when its rule holds. Row "a" holds the value that a rule names, "b" an empty value and "h"
    /// is hidden by a rule of its own.
    /// </summary>
    public class RegoleTest
    {
        /// <summary>
        /// Compares the Note of row nome1 (by default "a") against the fixed value fisso2. Logico
        /// joins this comparison to the next one, and the tests leave it NULL on the last.
        /// </summary>
        private static ConditionalRecordClassDefinition Condizione(TipoDati tipo, OperatoriConfronto operatore, object fisso2, OperatoriLogici logico = OperatoriLogici.NULL, string nome1 = "a")
        {
            return new ConditionalRecordClassDefinition { TipoDiDato = tipo, OperatoreDiConfronto = operatore, NomeComponente1 = nome1, P1 = Proprietà.NOTE, ValoreAssoluto2 = fisso2, OperatoreLogico = logico };
        }

        private static RecordDettaglioClass Record(string nome, string note, params ConditionalRecordClassDefinition[] condizioni)
        {
            // With no comparisons the row gets no rule at all, so only "h" and "t" carry rules.
            ConditionalRecordDataset regola = condizioni.Length == 0 ? null : new ConditionalRecordDataset { Azione = Azioni.VISIBILITA_ON, Condizioni = new List<ConditionalRecordClassDefinition>(condizioni) };
            return new RecordDettaglioClass { NomeControllo = nome, TipoControllo = "TEXT_CONTROL", Note = note, Condizione = regola };
        }

        private static bool Mostrata(string valore, params ConditionalRecordClassDefinition[] condizioni)
        {
            // Fixes the culture so that decimal strings such as "1.5" in the test data use '.' on
            // any machine.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // Compares the two constants "x" and "y" for equality, so this condition can never
            // hold. That is what keeps row "h" hidden.
            ConditionalRecordClassDefinition sempreFalsa = new ConditionalRecordClassDefinition { TipoDiDato = TipoDati.STRINGA, OperatoreDiConfronto = OperatoriConfronto.UGUALE, ValoreAssoluto1 = "x", ValoreAssoluto2 = "y" };
            RecordDettaglioClass t = Record("t", "", condizioni);
            // Row "b" gets a null Note, so it is the empty operand used by the null-fixed cases.
            CheckListDataset subForm = new CheckListDataset { CheckListDetails = new List<RecordDettaglioClass> { Record("a", valore), Record("b", null), Record("h", "1", sempreFalsa), t } };
            CheckListDataset master = new CheckListDataset { CheckListDetails = new List<RecordDettaglioClass> { new RecordDettaglioClass { TipoControllo = "SUB_FORM", SubForm = subForm } } };
            GlobalClass.SettaStatoRecordSUBPerCondizioni(master);
            return t.Visibilità;
        }

        /// <summary>
        /// Each case lists the type, the operator, the Note of row "a", the fixed value and the
        /// expected visibility. The cases expect an empty or blank number to equal -1, and an empty
        /// date to equal 0001-01-01 and fall below 0001-01-02. Decimals compare by value, so 1.5
        /// DIVERSO 1.50 fails. Strings compare case-sensitively, so "Si" UGUALE "SI" fails.
        /// </summary>
        [Theory]
        [InlineData(TipoDati.INTERO, OperatoriConfronto.MAGGIORE, "10", "9", true)]
        [InlineData(TipoDati.INTERO, OperatoriConfronto.MAGGIORE_UGUALE, "9", "10", false)]
        [InlineData(TipoDati.INTERO, OperatoriConfronto.MINORE, "9", "10", true)]
        [InlineData(TipoDati.INTERO, OperatoriConfronto.MINORE_UGUALE, "10", "10", true)]
        [InlineData(TipoDati.INTERO, OperatoriConfronto.UGUALE, "", "-1", true)]
        [InlineData(TipoDati.INTERO, OperatoriConfronto.DIVERSO, "10", "10", false)]
        [InlineData(TipoDati.DECIMALE, OperatoriConfronto.MAGGIORE, "1.5", "1.25", true)]
        [InlineData(TipoDati.DECIMALE, OperatoriConfronto.MAGGIORE_UGUALE, "1.25", "1.5", false)]
        [InlineData(TipoDati.DECIMALE, OperatoriConfronto.MINORE, "", "0", true)]
        [InlineData(TipoDati.DECIMALE, OperatoriConfronto.MINORE_UGUALE, "1.5", "1.25", false)]
        [InlineData(TipoDati.DECIMALE, OperatoriConfronto.UGUALE, " ", "-1", true)]
        [InlineData(TipoDati.DECIMALE, OperatoriConfronto.DIVERSO, "1.5", "1.50", false)]
        [InlineData(TipoDati.DATA, OperatoriConfronto.MAGGIORE, "2026-12-13", "2026-01-01", true)]
        [InlineData(TipoDati.DATA, OperatoriConfronto.MAGGIORE_UGUALE, "2026-01-01", "2026-12-13", false)]
        [InlineData(TipoDati.DATA, OperatoriConfronto.MINORE, "", "0001-01-02", true)]
        [InlineData(TipoDati.DATA, OperatoriConfronto.MINORE_UGUALE, "2026-12-13", "2026-12-13", true)]
        [InlineData(TipoDati.DATA, OperatoriConfronto.UGUALE, null, "0001-01-01", true)]
        [InlineData(TipoDati.DATA, OperatoriConfronto.DIVERSO, "2026-12-13", "2026-12-13", false)]
        [InlineData(TipoDati.STRINGA, OperatoriConfronto.UGUALE, null, "", true)]
        [InlineData(TipoDati.STRINGA, OperatoriConfronto.UGUALE, "Si", "SI", false)]
        [InlineData(TipoDati.STRINGA, OperatoriConfronto.DIVERSO, "SI", "NO", true)]
        [InlineData(TipoDati.STRINGA, OperatoriConfronto.CONTIENE, "Estintore;Triangolo", "Triangolo", true)]
        [InlineData(TipoDati.STRINGA, OperatoriConfronto.CONTIENE, "Estintore", null, true)]
        public void OgniConfrontoSulSuoTipoDiDato(TipoDati tipo, OperatoriConfronto operatore, string valore, object fisso, bool atteso)
        {
            ConditionalRecordClassDefinition condizione = Condizione(tipo, operatore, fisso);
            // A null fixed value switches the second operand to the empty Note of row "b". With
            // it, STRINGA UGUALE null matches, and CONTIENE of an empty value in "Estintore"
            // holds.
            if (fisso == null)
            {
                condizione.NomeComponente2 = "b";
                condizione.P2 = Proprietà.NOTE;
            }
            Assert.Equal(atteso, Mostrata(valore, condizione));
        }

        [Fact]
        public void IBooleaniFissiSiConfrontanoNullEFalso()
        {
            ConditionalRecordClassDefinition uguale = new ConditionalRecordClassDefinition { TipoDiDato = TipoDati.BOLEANO, OperatoreDiConfronto = OperatoriConfronto.UGUALE, ValoreAssoluto1 = true, ValoreAssoluto2 = true };
            // Row "b" never sets a Stato, so this DIVERSO against false is expected to fail. In
            // other words, a missing state reads as false.
            ConditionalRecordClassDefinition diverso = new ConditionalRecordClassDefinition { TipoDiDato = TipoDati.BOLEANO, OperatoreDiConfronto = OperatoriConfronto.DIVERSO, ValoreAssoluto1 = false, NomeComponente2 = "b", P2 = Proprietà.STATO };
            // Both conditions use only fixed values or row "b", so the empty value given to row
            // "a" plays no part.
            Assert.True(Mostrata("", uguale));
            Assert.False(Mostrata("", diverso));
        }

        [Fact]
        public void AndLegaPrimaDiOr()
        {
            ConditionalRecordClassDefinition vera = Condizione(TipoDati.STRINGA, OperatoriConfronto.UGUALE, "x", OperatoriLogici.OR_);
            ConditionalRecordClassDefinition falsa = Condizione(TipoDati.STRINGA, OperatoriConfronto.UGUALE, "y", OperatoriLogici.AND_ALSO);
            ConditionalRecordClassDefinition ultima = Condizione(TipoDati.STRINGA, OperatoriConfronto.UGUALE, "y");
            // Row "a" holds "x", so the conditions read true OR (false AND false). AND binding
            // first gives true, whereas left to right, (true OR false) AND false, would give
            // false.
            Assert.True(Mostrata("x", vera, falsa, ultima));
        }

        [Fact]
        public void UnaRigaNascostaOAssenteNellaRegolaLaRendeFalsa()
        {
            ConditionalRecordClassDefinition vera = Condizione(TipoDati.STRINGA, OperatoriConfronto.UGUALE, "x", OperatoriLogici.OR_ELSE);
            // Row "h" does hold "1", so this comparison matches by value. Still, naming a hidden
            // row makes the whole rule false, even after a true OR_ELSE.
            ConditionalRecordClassDefinition nascosta = Condizione(TipoDati.STRINGA, OperatoriConfronto.UGUALE, "1", OperatoriLogici.NULL, "h");
            Assert.False(Mostrata("x", vera, nascosta));
            // A name that matches no row ("manca") makes the rule false in the same way.
            Assert.False(Mostrata("x", vera, Condizione(TipoDati.STRINGA, OperatoriConfronto.UGUALE, "1", OperatoriLogici.NULL, "manca")));
        }

        [Fact]
        public void UnConfrontoSenzaCasoPerIlSuoTipoNonVale()
        {
            // "x" comes after "a" in ordinal order, yet MAGGIORE has no case for strings, so the
            // row stays hidden.
            Assert.False(Mostrata("x", Condizione(TipoDati.STRINGA, OperatoriConfronto.MAGGIORE, "a")));
        }

        [Fact]
        public void UnValoreFissoVinceSullaRigaNominata()
        {
            ConditionalRecordClassDefinition condizione = Condizione(TipoDati.INTERO, OperatoriConfronto.MAGGIORE, "5");
            // With the fixed first value 7, the test reads 7 > 5, which holds. Row "a"'s own value
            // would give 1 > 5, which fails.
            condizione.ValoreAssoluto1 = "7";
            Assert.True(Mostrata("1", condizione));
        }
    }
}
