/*
 * Stores the user's settings as one pipe-separated line in Impostazioni.txt under the MyDocuments
 * folder. GetImpostazioni reads every line and lets each line with exactly five fields overwrite
 * the result, so the last valid line wins. Set_Impostazioni replaces the whole file with one line
 * and reports whether it wrote. The two methods share only the file path and the field order nome,
 * cognome, idutente, root, Psw.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace CheckListBuilder.Classi
{
    class ImpostazioniClass
    {
       /// <summary>
       /// Fields are strings that default to null, so an existing file with no five-field line
       /// returns all nulls, not empty strings.
       /// </summary>
       public struct Impostazioni
        {
            public string Nome;
            public string Cognome;
            public string IDUtente;
            public string root;
            public string Psw;

        }

        public  Impostazioni GetImpostazioni()
        {
            Impostazioni Imp = new Impostazioni();
            List<string> lista = new List<string>();

            String documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            string filePath = Path.Combine(documentsPath, "Impostazioni.txt");

            if (File.Exists(filePath) == true)
            {

                StreamReader fileCSV;
                fileCSV = File.OpenText(filePath);
                // legge tutto i records del file
                while (fileCSV.Peek() >= 0)
                {
                    lista.Add(fileCSV.ReadLine());
                }
                fileCSV.Close();

                foreach (string s in lista)
                {
                    string[] campi;
                    char separatore = '|';
                    // The limit of 5 keeps any further '|' in the last field: "a|b|c|d|e|f" gives
                    // Psw "e|f". Lines with fewer than five fields are skipped.
                    campi = s.Split(separatore, 5);

                    if(campi.Length==5)
                    {
                        Imp.Nome = campi[0];

                        Imp.Cognome = campi[1];

                        Imp.IDUtente = campi[2];

                        Imp.root = campi[3];

                        Imp.Psw = campi[4];

                    }
                    


                }


            }
            else
            {

                // Only the missing-file case fills in empty strings.
                Imp.Nome = "";

                Imp.Cognome = "";

                Imp.IDUtente = "";

                Imp.root = "";

                Imp.Psw = "";


            }

            return Imp;
        }

        public bool Set_Impostazioni(string nome, string cognome, string idutente, string root, string Psw)
        {

            bool ok = false;

            String documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            string filePath = Path.Combine(documentsPath, "Impostazioni.txt");

            string contenuto = "";

            // Any null or empty argument makes the method return false without touching the file.
            if (nome != null && nome != "")
            {
                if (cognome != null && cognome != "")
                {
                    if(idutente!=null && idutente!="")
                    {
                        if(root!=null && root!="")
                        {
                            if (Psw != null && Psw != "")
                            {
                                // Only Psw can contain '|' and still read back unchanged, because
                                // the reader puts everything after the fourth separator into the
                                // last field.
                                contenuto = nome + "|" + cognome + "|" + idutente + "|" + root + "|" + Psw;

                                // The writer creates or truncates the file first, so the mode
                                // change that follows acts on an existing path before the line is
                                // written.
                                StreamWriter fileCSV = new StreamWriter(filePath);
                                // la password resta leggibile solo dall'utente
                                File.SetUnixFileMode(filePath, UnixFileMode.UserRead | UnixFileMode.UserWrite);
                                fileCSV.WriteLine(contenuto);
                                fileCSV.Close();

                                ok = true;
                            }
                            else
                            {
                                ok = false;
                            }

                        }
                        else
                        {
                            ok = false;
                        }
                    }
                    else
                    {
                        ok = false;
                    }

                    
                }
                else
                {
                    ok = false;
                }


            }
            else
            {
                ok = false;
            }



            return ok;
        }
    }
}
