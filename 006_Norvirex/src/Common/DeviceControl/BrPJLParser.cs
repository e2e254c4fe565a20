/*
 * Turns the raw bytes of a PJL INFO reply into a command name, a supported flag and a list of
 * features. The reply is decoded as UTF-8 and split into non-empty lines, and the first line is
 * taken as the echoed command. Each later line is tried first as an array header followed by
 * tab-indented option lines, then as a name=value pair. Lines that match neither pattern are
 * skipped.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Norvirex.Common.DeviceControl
{
    public class BrPJLParser
    {
        public bool Parse(IEnumerable<byte> response, out string command, out bool isSupported, out List<BrPJLFeature> features)
        {
            var raws = ToStatements(response);
            // Fewer than two non-empty lines means there are no value lines at all, and this is
            // reported as a parse failure, not as an empty result.
            if (raws.Length < 2)
            {
                command = string.Empty;
                isSupported = false;
                features = new List<BrPJLFeature>();
                return false;
            }

            // 1行目はコマンド名
            if (raws[1].Contains("?"))
            {
                // A "?" anywhere in the second line marks the command unsupported. This still
                // counts as a successful parse, with the echoed command kept and no features.
                command = raws[0];
                isSupported = false;
                features = new List<BrPJLFeature>();
                return true;
            }

            command = raws[0];
            isSupported = true;
            features = new List<BrPJLFeature>();

            // 2行目以後はコマンド値
            for (var i = 1; i < raws.Length; i++)
            {
                // Lines used as options of an array are skipped by advancing i by their count. A
                // header at index 2 with three options moves i to 5, and the loop increment
                // resumes at 6.
                BrPJLFeature feature;
                int consumedLines;
                // 配列を想定する必要があるか
                if (IsArrayFeature(raws, i, out feature, out consumedLines))
                {
                    features.Add(feature);
                    i += consumedLines;
                }
                else if (IsSingleValueFeature(raws[i], out feature))
                {
                    // 単一値と比較して、合致したら追加して次へ
                    features.Add(feature);
                }
            }

            return true;
        }

        private string[] ToStatements(IEnumerable<byte> response)
        {
            // 改行をわける文字列の配列
            string[] CRLF = new string[] { "\r\n", "\n" };
            // レスポンスをUTF8で文字列に変換
            var bytes = response.ToArray();
            // 改行単位で分割
            return Encoding.UTF8.GetString(bytes, 0, bytes.Length).Split(CRLF, System.StringSplitOptions.RemoveEmptyEntries);
        }

        private bool IsSingleValueFeature(string statement, out BrPJLFeature feature)
        {
            // "="を含めば単一値とみなす
            var matchSingle = new Regex("(?<feature>.+)=(?<value>.+)").Match(statement);
            // Greedy matching splits at the last "=", so A=B=C gives feature "A=B" and value "C".
            // Double quotes are removed from the value only, and spaces around the "=" are kept.
            feature = matchSingle.Success ? new BrPJLSingleValueFeature(matchSingle.Groups["feature"].Value, matchSingle.Groups["value"].Value.Replace("\"", "")) : null;
            return matchSingle.Success;
        }

        private bool IsArrayFeature(string[] statements, int startIndex, out BrPJLFeature feature, out int consumedCount)
        {
            // 配列を想定した行か調べる
            var match = new Regex(@"(?<feature>.+)\s+\[(?<count>\d+)\s+(?<type>.+)\]").Match(statements[startIndex]);
            // A header needs a name, whitespace and a bracketed count plus type, such as NAME [2
            // TYPE]. The count is matched but not used, so the number of options comes from the
            // lines that follow.
            if (!match.Success)
            {
                feature = null;
                consumedCount = 0;
                return false;
            }

            // 次行移行でオプションが存在するか調べて、あればListに詰める
            var options = new List<BrPJLOption>();
            // Options are collected until the first line without a tab followed by text. An array
            // with no options is still returned as a feature.
            var count = 0;
            for (var i = startIndex + 1; i < statements.Length; i++)
            {
                BrPJLOption option;
                if (!IsOption(statements[i], out option))
                {
                    break;
                }

                options.Add(option);
                count++;
            }

            feature = new BrPJLArrayFeature(match.Groups["feature"].Value, options);
            consumedCount = count;
            return true;
        }

        private bool IsOption(string statement, out BrPJLOption option)
        {
            // 配列の場合には値と属性の表現があるので\tで始まり最低2つの項目を持つパターンを試す
            var matchOptionAndAttribute = new Regex(@"\t(?<option>.+)\s+(?<attribute>.+)").Match(statement);
            if (matchOptionAndAttribute.Success)
            {
                // The pattern is not anchored, so the tab may appear anywhere and text before it
                // is dropped. Greedy matching splits at the last whitespace, so a tab then "A B C"
                // gives option "A B" and attribute "C". Quotes are removed from both.
                option = new BrPJLOption(matchOptionAndAttribute.Groups["option"].Value.Replace("\"", ""), matchOptionAndAttribute.Groups["attribute"].Value.Replace("\"", ""));
                return true;
            }

            // 属性がない配列も存在するかもしれないのでパターンを試す
            var matchOption = new Regex(@"\t(?<option>.+)").Match(statement);
            // Reached when the text after the tab has no whitespace followed by more text, such as
            // a tab then "A". The attribute is then null.
            option = matchOption.Success ? new BrPJLOption(matchOption.Groups["option"].Value.Replace("\"", ""), null) : null;
            return matchOption.Success;
        }
    }
}
