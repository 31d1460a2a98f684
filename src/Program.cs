/*
 * Resets the first WinPos element of psm_stt.xml, found in the executable's directory, to
 * "0:0:0:0". It copies the file to a .bak backup first, then loads, edits and saves it, reporting
 * each step to the console.
 */
using System;
using System.Xml.Linq;
using System.IO;
using System.Linq;

class Program
{
    static void Main()
    {
        string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "psm_stt.xml");
        // The backup is overwritten on every run, so it holds the file as it was just before this
        // run.
        string backupPath = filePath + ".bak";

        if (!File.Exists(filePath))
        {
            Console.WriteLine("Файл psm_stt.xml не найден по пути: " + filePath);
            Console.ReadKey();
            return;
        }

        try
        {
            // Create backup
            File.Copy(filePath, backupPath, true);
            Console.WriteLine("Бэкап создан: " + Path.GetFileName(backupPath));

            // Load XML
            XDocument doc = XDocument.Load(filePath);

            // Replace content in <WinPos>
            var winPosElement = doc.Descendants("WinPos").FirstOrDefault();
            // When no WinPos exists, nothing is saved, but the backup is still left behind.
            if (winPosElement != null)
            {
                winPosElement.Value = "0:0:0:0";
                doc.Save(filePath);
                Console.WriteLine("Тег <WinPos> успешно обновлён на 0:0:0:0");
            }
            else
            {
                Console.WriteLine("Элемент <WinPos> не найден в файле.");
            }
        }
        catch (Exception ex)
        {
            // Failures from the copy, the XML parse or the save are reported here and not
            // rethrown.
            Console.WriteLine("Произошла ошибка: " + ex.Message);
        }

        // Waits for a key so the console window stays open.
        Console.ReadKey();
    }
}
